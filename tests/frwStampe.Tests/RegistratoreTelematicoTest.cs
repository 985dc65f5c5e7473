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
