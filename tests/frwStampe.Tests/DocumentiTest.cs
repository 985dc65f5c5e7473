namespace frwStampe.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;

    /// <summary>
    /// Documenti non fiscali, fatture, note di credito, annulli e resi, display e cassetto.
    /// </summary>
    public class DocumentiTest
    {
        /// <summary>
        /// Documento non fiscale con intestazione: le righe sono stampate e il conteggio riletto.
        /// </summary>
        [Fact]
        public void DocumentoNonFiscale()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Assert.True(stampante.InizioStampaNonFiscale(true));
                stampante.StampaStringa("RIGA DI PROVA");
                Assert.True(stampante.FineStampaNonFiscale());
                Assert.Equal(1, stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.NumScontriniNonFiscali));
                Assert.Equal(new[] { "| [logo]", "| [intestazione negozio]", "| [intestazione carta]", "| RIGA DI PROVA", "| DOCUMENTO NON FISCALE" }, banco.Stampante.Carta);
            }
        }

        /// <summary>
        /// Fattura numerata da ResetNumerazioneFatture con i dati del cliente in 9 campi (SF20); poi una fattura
        /// con righe, C.F. e P.IVA (Axon) annullata: il totale delle fatture resta quello della prima;
        /// un cliente senza provincia (SF20).
        /// </summary>
        [Fact]
        public void FatturaEAnnulloFattura()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 sf20 = banco.Driver<StampanteAxonSF20>();
                sf20.ResetNumerazioneFatture("5");
                sf20.InizioFattura(string.Empty, 0m);
                sf20.StampaDatiClienteFattura("ROSSI SRL", "MARIO", "ROSSI", "VIA ROMA 1", "MILANO", "20100", "mi", string.Empty, "01234567890");
                sf20.StampaRigaArticolo("PANE", 1, 10.00m, 1, 10.00m, string.Empty, 22m, string.Empty);
                sf20.StampaPagamento(10.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);
                Assert.True(sf20.FineFattura(string.Empty, 10.00m));

                StampanteAxon axon = banco.Driver<StampanteAxon>();
                axon.InizioFattura(string.Empty, 0m);
                axon.StampaDatiClienteFattura(new[] { "BIANCHI SPA" }, "BNCLGU80A01F205X", "09876543210");
                Assert.True(axon.AnnullaFattura());
                Assert.True(axon.InizioFattura(string.Empty, 0m));
                Assert.True(sf20.StampaDatiClienteFattura("VERDI SNC", null, null, null, null, null, null, null, "01234567890"));

                string carta = string.Join("\n", banco.Stampante.Carta);
                Assert.Contains("| FATTURA N. 5\n| ROSSI SRL\n| MARIO\n| ROSSI\n| VIA ROMA 1\n| MILANO\n| 01234567890\n| 20100\n| MI\n", carta);
                Assert.Contains("| FATTURA N. 6\n| C.F. BNCLGU80A01F205X\n| P.IVA 09876543210\n| BIANCHI SPA\n| DOCUMENTO ANNULLATO\n| FATTURA N. 6\n| VERDI SNC\n| 01234567890", carta);
                Assert.Equal(10.00m, sf20.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.TotaleGiornoFatture));
            }
        }

        /// <summary>
        /// Nota di credito con una riga di reso: il totale dei resi cresce del reso.
        /// </summary>
        [Fact]
        public void NotaDiCredito()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxon axon = banco.Driver<StampanteAxon>(GestoreStampantiPOS.TipoInterfaccia.EthernetUDP);
                axon.InizioNotaDiCredito("7", 0m);
                Assert.True(axon.Reso("PANE", 1, 2.00m, 1, 2.00m, string.Empty, 22m, string.Empty));
                axon.StampaPagamento(2.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);
                Assert.True(banco.Stampato("NOTA DI CREDITO N. 7"));
                Assert.Equal(2.00m, banco.Driver<StampanteAxonSF20>().LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.TotaleResi));
            }
        }

        /// <summary>
        /// Annullo e reso RT di scontrini del giornale, chiusi dal loro pagamento; i totali letti come RT.
        /// </summary>
        [Fact]
        public void AnnulloEResoDocumentoCommerciale()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Banco.Scontrino(stampante, "PANE", 3.00m);
                bool annullato;
                Assert.True(stampante.AnnulloDocumentoCommerciale(1, 1, DateTime.Today, string.Empty, out annullato));
                Assert.True(annullato);
                stampante.StampaPagamentoAnnulloResoRT(3.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);

                Banco.Scontrino(stampante, "LATTE", 2.00m);
                Assert.True(stampante.ResoDocumentoCommerciale(1, 3, DateTime.Today, "99MSF123456"));
                stampante.StampaPagamentoAnnulloResoRT(2.00m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);

                stampante.IsRegistratoreTelematico = true;
                Dictionary<Enumerazioni.ValoreStampanteFiscale, object> stato = new Dictionary<Enumerazioni.ValoreStampanteFiscale, object>();
                stampante.LeggiStatoFiscale(stato);
                Assert.Equal(3.00m, stato[Enumerazioni.ValoreStampanteFiscale.TotaleAnnulli]);
                Assert.Equal(2.00m, stato[Enumerazioni.ValoreStampanteFiscale.TotaleResi]);
                Assert.True(banco.Stampato("ANNULLO DEL DOCUMENTO N. 0001-0001"));
                Assert.True(banco.Stampato("RESO DEL DOCUMENTO N. 0001-0003"));
            }
        }

        /// <summary>
        /// Il messaggio occupa le due righe del display da 20 colonne.
        /// </summary>
        [Fact]
        public void Display()
        {
            using (Banco banco = new Banco())
            {
                Assert.True(banco.Driver<StampanteAxon>().VisualizzaMessaggioDisplay("BENVENUTI AL NEGOZIO SIMULATO"));
                Assert.Equal(new[] { "[display] BENVENUTI AL NEGOZIO", "[display]  SIMULATO" }, banco.Stampante.Carta);
            }
        }

        /// <summary>
        /// Apertura del cassetto.
        /// </summary>
        [Fact]
        public void Cassetto()
        {
            using (Banco banco = new Banco())
            {
                Assert.True(banco.Driver<StampanteAxon>().AperturaCassetto());
                Assert.Equal(new[] { "[cassetto] aperto" }, banco.Stampante.Carta);
            }
        }
    }
}
