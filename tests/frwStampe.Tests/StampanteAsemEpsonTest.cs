namespace frwStampe.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// Test del driver Asem.
    /// </summary>
    public class StampanteAsemEpsonTest
    {
        /// <summary>
        /// La ristampa del DGFE non è gestita: entrambe le forme lo dicono con il messaggio delle risorse.
        /// </summary>
        [Fact]
        public void StampaDGFENonGestita()
        {
            StampanteAsemEpson stampante = new StampanteAsemEpson("/dev/null", StampanteDriverBase.EnumLingua.Italiano);
            string atteso = "Il comando StampaDGFE non è gestito dalla stampante";
            Assert.Equal(atteso, Assert.Throws<NotImplementedException>(() => stampante.StampaDGFE(DateTime.Today, 1, 2)).Message);
            Assert.Equal(atteso, Assert.Throws<NotImplementedException>(() => stampante.StampaDGFE(DateTime.Today, DateTime.Today)).Message);
        }

        /// <summary>
        /// Su seriale: righe del cliente (con testo e, senza righe, 5 vuote), numero di fattura, pagamento,
        /// display, righe di cortesia e barcode.
        /// </summary>
        [Fact]
        public void FatturaDisplayBarcodeSuSeriale()
        {
            using (Banco banco = new Banco("asem"))
            {
                StampanteAsemEpson stampante = new StampanteAsemEpson(banco.Seriale(), StampanteDriverBase.EnumLingua.Italiano);
                stampante.StampaDatiClienteFattura(new[] { "ROSSI SRL", "VIA ROMA 1" });
                stampante.StampaDatiClienteFattura(null);
                stampante.InizioFattura("12", 0m);
                stampante.StampaPagamento(12.50m, Enumerazioni.TipoPagamento.Bancomat, string.Empty, 0m);
                stampante.VisualizzaMessaggioDisplay("CIAO");
                stampante.StampaRigheCortesia(new[] { "GRAZIE" });
                stampante.StampaBarcode("12345670", Enumerazioni.EnumCodiciABarre.EAN8);
                string[] attese =
                {
                    "| ROSSI SRL", "| VIA ROMA 1", "| ", "| ", "| ", "| ", "| ", "| FATTURA N. 12", "| BANCOMAT 12.50 [0/01]",
                    "[display]     CIAO", "| GRAZIE", "| [barcode 68] 12345670"
                };
                Assert.Equal(attese, banco.Stampante.Carta);
            }
        }
    }
}
