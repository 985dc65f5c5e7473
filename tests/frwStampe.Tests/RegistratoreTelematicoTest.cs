namespace frwStampe.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Stato del registratore telematico e delle chiusure da inviare.
    /// </summary>
    public class RegistratoreTelematicoTest
    {
        /// <summary>
        /// Stato RT sul 66.4: due chiusure nello stesso giorno restano in attesa (lette entrambe, la seconda con */)
        /// finché InviaChiusurePendenti non le invia; il periodo di inattività è riconosciuto.
        /// </summary>
        [Fact]
        public void StatoRTEChiusurePendenti()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Dictionary<Enumerazioni.ValoreRT, object> statoRT = new Dictionary<Enumerazioni.ValoreRT, object>();
                Assert.True(stampante.LeggiStatoRT(statoRT));
                Assert.Equal(true, statoRT[Enumerazioni.ValoreRT.IsRT]);
                Assert.Equal(new DateTime(2025, 1, 1), statoRT[Enumerazioni.ValoreRT.DataInizioRT]);
                Assert.Equal(0, statoRT[Enumerazioni.ValoreRT.NumeroFilePendenti]);

                stampante.ChiusuraGiornaliera();
                stampante.ChiusuraGiornaliera();
                StatoRegistratoreTelematico stato = stampante.GetStatoRiepilogativoRT();
                Assert.Equal(Enumerazioni.StatoRiepilogativoRT.Warning, stato.StatoRiepilogativo);
                Assert.Equal(2, stato.NumeroFilePendenti);
                List<ChiusuraTelematicaDTO> chiusure = stampante.LeggiStatoChiusureTelematiche(DateTime.Today, 0);
                Assert.Equal(new[] { 1, 2 }, chiusure.Select(x => x.Numero));
                Assert.All(chiusure, x => Assert.Equal(Enumerazioni.StatoChiusuraTelematica.Attesa, x.Stato));

                Assert.True(stampante.InviaChiusurePendenti());
                Assert.Equal(Enumerazioni.StatoRiepilogativoRT.OK, stampante.GetStatoRiepilogativoRT().StatoRiepilogativo);
                Assert.All(stampante.LeggiStatoChiusureTelematiche(DateTime.Today, 0), x => Assert.Equal(Enumerazioni.StatoChiusuraTelematica.Inviata, x.Stato));

                Assert.False(stampante.IsPeriodoInattivoRT());
                banco.Stampante.Inattivo = true;
                Assert.True(stampante.IsPeriodoInattivoRT());
            }
        }

        /// <summary>
        /// Con il firmware 64.0 l'invio delle chiusure non c'è e i parametri non si impostano.
        /// </summary>
        [Fact]
        public void FunzioniBloccateDalFirmware64()
        {
            using (Banco banco = new Banco("sf20", "SF20 RT F64.0"))
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                Assert.Equal("Funzione non disponibile con il firmware della stampante", Assert.Throws<Exception>(() => stampante.InviaChiusurePendenti()).Message);
                Assert.Equal(new object[] { false, false }, stampante.InizializzaParametri(new object[] { true, true }));
            }
        }

        /// <summary>
        /// Sotto il firmware 66.4 lo stato si ricava dalle chiusure lette giorno per giorno: Warning per quelle
        /// in attesa, Errore quando una attende da 8 giorni; la data del primo file pendente è quella della più vecchia in attesa.
        /// </summary>
        [Fact]
        public void StatoRiepilogativoDalleChiusureSottoIl664()
        {
            using (Banco banco = new Banco("sf20", "SF20 RT F64.0"))
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                DateTime oggi = DateTime.Today;
                foreach (int giorni in new[] { 3, 1 })
                {
                    banco.Stampante.Oggi = oggi.AddDays(-giorni);
                    stampante.ChiusuraGiornaliera();
                }

                StatoRegistratoreTelematico stato = stampante.GetStatoRiepilogativoRT();
                Assert.Equal(Enumerazioni.StatoRiepilogativoRT.Warning, stato.StatoRiepilogativo);
                Assert.Equal(2, stato.NumeroFilePendenti);
                Assert.Equal(oggi.AddDays(-3), stato.DataPrimoFilePendente);

                banco.Stampante.Oggi = oggi.AddDays(-9);
                stampante.ChiusuraGiornaliera();
                stato = stampante.GetStatoRiepilogativoRT();
                Assert.Equal(Enumerazioni.StatoRiepilogativoRT.Errore, stato.StatoRiepilogativo);
                Assert.Equal(3, stato.NumeroFilePendenti);
                Assert.Equal(oggi.AddDays(-9), stato.DataPrimoFilePendente);
            }
        }
    }
}
