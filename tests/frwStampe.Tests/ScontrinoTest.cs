/*
 * Runs a full receipt on the SF20 driver over TCP, UDP and serial, and also checks paper width and
 * payment numbering. Each test uses a fresh Banco whose printer records every printed line in
 * Carta. A test asks the fixture for a driver of the wanted type and link, issues commands, then
 * asserts on the recorded lines or on values read back from the printer. A change in how the
 * drivers format or number their output therefore shows up here.
 */
namespace frwStampe.Tests
{
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Scontrino fiscale sulla SF20, sui tre collegamenti.
    /// </summary>
    public class ScontrinoTest
    {
        /// <summary>
        /// Scontrino completo: righe, descrizioni, lotteria, barcode, righe fisse e di cortesia, due pagamenti, numero.
        /// TCP usa la modalità batch, UDP e seriale l'ACK dopo ogni risposta.
        /// </summary>
        [Theory]
        [InlineData(GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)]
        [InlineData(GestoreStampantiPOS.TipoInterfaccia.EthernetUDP)]
        [InlineData(GestoreStampantiPOS.TipoInterfaccia.Seriale)]
        public void ScontrinoCompleto(GestoreStampantiPOS.TipoInterfaccia tipo)
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>(tipo);
                Assert.True(stampante.InizioStampa());
                // Quantity 2 at 2.50 gives 5.00, and the slash in the extra description is printed
                // as a space, as the expected "INTEGRALE BIO" line shows.
                stampante.StampaRigaArticolo("PANE", 1, 2.50m, 2, 5.00m, "INTEGRALE/BIO", 22m, string.Empty);
                stampante.StampaRigaReparto(2, 1.20m, 1, 1.20m, string.Empty, 0, string.Empty);
                stampante.StampaDescrizioneAggiuntivaArticolo("SENZA GLUTINE");
                stampante.StampaCodiceLotteria("ABCD1234");
                stampante.StampaBarcode("8001234567890", Enumerazioni.EnumCodiciABarre.EAN13);
                stampante.StampaRigheFisse(new[] { "GRAZIE" });
                stampante.StampaRigheCortesia(new[] { "ARRIVEDERCI" });
                // The last argument is what is still to pay: 5.00 in cash leaves 1.20, and the
                // second payment, given by raw index 5 with its own text, brings it to 0.
                stampante.StampaPagamento(5.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 1.20m);
                stampante.StampaPagamento(1.20m, 5, "CARTA", 0m);
                Assert.True(stampante.FineStampa());
                Assert.Equal(1, stampante.GetNumeroScontrino());

                // The 5.00 article and the 1.20 department sale make the 6.20 total, and the
                // barcode line keeps 12 of the 13 digits passed.
                string[] attese =
                {
                    "PANE 2 x 2.50 5.00", "INTEGRALE BIO", "REPARTO 2 1 x 1.20 1.20", "SENZA GLUTINE", "C.F./P.IVA ABCD1234",
                    "[barcode 67] 800123456789", "GRAZIE", "ARRIVEDERCI", "PAGAMENTO 1 5.00", "PAGAMENTO 5 CARTA 1.20", "TOTALE 6.20"
                };
                // Substring(2) drops the first two characters of each recorded line, and Where
                // keeps only the expected lines, so other output is ignored but these lines must
                // appear in this order.
                Assert.Equal(attese, banco.Stampante.Carta.Select(x => x.Substring(2)).Where(x => attese.Contains(x)));
                Assert.Equal(6.20m, stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.TotaleGiorno));
            }
        }

        /// <summary>
        /// Con la carta da 57 mm la descrizione di vendita è tagliata a 20 caratteri.
        /// </summary>
        [Fact]
        public void Carta57mmTagliaLaDescrizione()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>(GestoreStampantiPOS.TipoInterfaccia.EthernetUDP);
                stampante.SetTipoCarta(StampanteAxon.TipoCarta.Tipo57mm);
                Banco.Scontrino(stampante, "DESCRIZIONE MOLTO LUNGA DI ARTICOLO", 1.00m);
                // The description keeps its first 20 characters, "DESCRIZIONE MOLTO LU", followed
                // by quantity and price.
                Assert.True(banco.Stampato("DESCRIZIONE MOLTO LU 1 x 1.00 1.00"));
            }
        }

        /// <summary>
        /// Gli indici di pagamento di Bancomat e Assegno sono diversi tra Axon (5 e 4) e SF20 (4 e 6).
        /// </summary>
        [Fact]
        public void IndiciPagamentoAxonESF20()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 sf20 = banco.Driver<StampanteAxonSF20>();
                // Both drivers come from the same Banco, so the Axon payments settle the same
                // 10.00 sale: 9, 8 and then 7 remain, and the SF20 pays the last 7.00.
                StampanteAxon axon = banco.Driver<StampanteAxon>();
                sf20.StampaRigaArticolo("PANE", 1, 10.00m, 1, 10.00m, string.Empty, 22m, string.Empty);
                axon.StampaPagamento(1.00m, Enumerazioni.TipoPagamento.Bancomat, string.Empty, 9.00m);
                axon.StampaPagamento(1.00m, Enumerazioni.TipoPagamento.Assegno, string.Empty, 8.00m);
                sf20.StampaPagamento(1.00m, Enumerazioni.TipoPagamento.Bancomat, string.Empty, 7.00m);
                sf20.StampaPagamento(7.00m, Enumerazioni.TipoPagamento.Assegno, string.Empty, 0m);
                Assert.True(banco.Stampato("PAGAMENTO 5 BANCOMAT 1.00"));
                Assert.True(banco.Stampato("PAGAMENTO 4 ASSEGNO 1.00"));
                Assert.True(banco.Stampato("PAGAMENTO 4 BANCOMAT 1.00"));
                Assert.True(banco.Stampato("PAGAMENTO 6 ASSEGNO 7.00"));
            }
        }
    }
}
