/*
 * Checks the fiscal counters after a daily closure, the combined and single-value status reads,
 * and the daily electronic journal, all on the SF20 driver with a fresh Banco each time. Receipts
 * are made with Banco.Scontrino. The driver's read methods are then compared with the counts,
 * totals and texts that those receipts and closures should leave on the printer.
 */
namespace frwStampe.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;

    /// <summary>
    /// Chiusura giornaliera, stato fiscale e giornale elettronico.
    /// </summary>
    public class StatoFiscaleTest
    {
        /// <summary>
        /// La chiusura incrementa il numero, azzera il totale del giorno e mantiene il gran totale; il comando che
        /// la segue riceve "occupata" ed è reinviato. Su un RT il driver lancia il TimeoutException previsto.
        /// </summary>
        [Fact]
        public void ChiusuraGiornaliera()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Banco.Scontrino(stampante, "PANE", 4.00m);
                // One 4.00 receipt comes before the closure, so the counters below show what the
                // closure reset and what it kept.
                Assert.True(stampante.ChiusuraGiornaliera());

                Dictionary<Enumerazioni.ValoreStampanteFiscale, object> stato = new Dictionary<Enumerazioni.ValoreStampanteFiscale, object>();
                stampante.LeggiStatoFiscale(stato);
                // The receipt count goes back to 0, one reset is counted, and the current closure
                // number moves from 1 to 2.
                Assert.Equal(0, stato[Enumerazioni.ValoreStampanteFiscale.NumScontriniFiscali]);
                Assert.Equal(1, stato[Enumerazioni.ValoreStampanteFiscale.NumAzzeramenti]);
                Assert.Equal(2, stato[Enumerazioni.ValoreStampanteFiscale.NumeroChiusuraGiornalieraCorrente]);
                // The 4.00 leaves the day total but stays in the grand total.
                Assert.Equal(0m, stato[Enumerazioni.ValoreStampanteFiscale.TotaleGiorno]);
                Assert.Equal(4.00m, stato[Enumerazioni.ValoreStampanteFiscale.GranTotale]);
                Assert.Equal(DateTime.Today, stato[Enumerazioni.ValoreStampanteFiscale.DataUltimaChiusura]);

                stampante.IsRegistratoreTelematico = true;
                // Once the driver is flagged as a telematic recorder, the same closure call
                // throws. GetNumeroUltimaChiusura still returns 2, the number that was current
                // before the call, so the closure is counted despite the exception.
                Assert.Throws<TimeoutException>(() => stampante.ChiusuraGiornaliera());
                Assert.Equal(2, stampante.GetNumeroUltimaChiusura());
            }
        }

        /// <summary>
        /// Stato fiscale e RT letti insieme, e i singoli valori.
        /// </summary>
        [Fact]
        public void LetturaStatoFiscale()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>(GestoreStampantiPOS.TipoInterfaccia.EthernetUDP);
                Banco.Scontrino(stampante, "PANE", 2.50m);
                stampante.IsRegistratoreTelematico = true;
                Dictionary<Enumerazioni.ValoreStampanteFiscale, object> stato = new Dictionary<Enumerazioni.ValoreStampanteFiscale, object>();
                Dictionary<Enumerazioni.ValoreRT, object> statoRT = new Dictionary<Enumerazioni.ValoreRT, object>();
                // A single call fills both the fiscal and the RT dictionary and returns true.
                Assert.True(stampante.LeggiStato(stato, statoRT));

                Assert.Equal(1, stato[Enumerazioni.ValoreStampanteFiscale.NumScontriniFiscali]);
                Assert.Equal(2.50m, stato[Enumerazioni.ValoreStampanteFiscale.TotaleGiorno]);
                Assert.Equal("99MSF123456", stato[Enumerazioni.ValoreStampanteFiscale.MatricolaFiscale]);
                Assert.Equal(Enumerazioni.StatoMemoriaFiscale.OK, stato[Enumerazioni.ValoreStampanteFiscale.StatoMemoriaFiscale]);
                // Banco with no arguments reports the firmware "SF20 RT F66.4".
                Assert.Equal("SF20 RT F66.4", stato[Enumerazioni.ValoreStampanteFiscale.VersioneFirmware]);
                Assert.Equal(Enumerazioni.StatoRT.InServizio, statoRT[Enumerazioni.ValoreRT.StatoRT]);
                // The single-value reads give the same results as the dictionary, and with no
                // closure yet the current closure number is 1.
                Assert.Equal("99MSF123456", stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.MatricolaFiscale));
                Assert.Equal(Enumerazioni.StatoMemoriaFiscale.OK, stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.StatoMemoriaFiscale));
                Assert.Equal(1, stampante.LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.NumeroChiusuraGiornalieraCorrente));
            }
        }

        /// <summary>
        /// Il giornale del giorno contiene le righe degli scontrini.
        /// </summary>
        [Fact]
        public void GiornaleElettronico()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Banco.Scontrino(stampante, "PANE", 2.00m);
                Banco.Scontrino(stampante, "LATTE", 1.50m);
                // Start and end date are both today, so the journal covers only this day's two
                // receipts.
                string giornale = stampante.LeggiDGFE(DateTime.Today, DateTime.Today);
                Assert.Contains("PANE 1 x 2.00 2.00", giornale);
                Assert.Contains("LATTE 1 x 1.50 1.50", giornale);
                // The document-number line for the second receipt must appear in the same text.
                Assert.Contains("DOCUMENTO N. 0001-0002", giornale);
            }
        }
    }
}
