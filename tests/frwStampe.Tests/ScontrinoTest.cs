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
                stampante.StampaRigaArticolo("PANE", 1, 2.50m, 2, 5.00m, "INTEGRALE", 22m, string.Empty);
                stampante.StampaRigaReparto(2, 1.20m, 1, 1.20m, string.Empty, 0, string.Empty);
                stampante.StampaDescrizioneAggiuntivaArticolo("SENZA GLUTINE");
                stampante.StampaCodiceLotteria("ABCD1234");
                stampante.StampaBarcode("8001234567890", Enumerazioni.EnumCodiciABarre.EAN13);
                stampante.StampaRigheFisse(new[] { "GRAZIE" });
                stampante.StampaRigheCortesia(new[] { "ARRIVEDERCI" });
                stampante.StampaPagamento(5.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 1.20m);
                stampante.StampaPagamento(1.20m, 5, "CARTA", 0m);
                Assert.True(stampante.FineStampa());
                Assert.Equal(1, stampante.GetNumeroScontrino());

                string[] attese =
                {
                    "PANE 2 x 2.50 5.00", "INTEGRALE", "REPARTO 2 1 x 1.20 1.20", "SENZA GLUTINE", "C.F./P.IVA ABCD1234",
                    "[barcode 67] 800123456789", "GRAZIE", "ARRIVEDERCI", "PAGAMENTO 1 5.00", "PAGAMENTO 5 CARTA 1.20", "TOTALE 6.20"
                };
                Assert.Equal(attese, banco.Stampante.Carta.Select(x => x.Substring(2)).Where(x => attese.Contains(x)));
                Assert.Equal(6.20m, stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.TotaleGiorno));
            }
        }
    }
}
