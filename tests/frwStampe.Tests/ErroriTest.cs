namespace frwStampe.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using Xunit;

    /// <summary>
    /// Errori della stampante e del collegamento.
    /// </summary>
    public class ErroriTest
    {
        /// <summary>
        /// Un errore della stampante diventa un'eccezione con il testo delle risorse; senza eccezioni il comando
        /// restituisce false e il testo resta in Errore, anche dopo la lettura dello stato fiscale.
        /// </summary>
        [Fact]
        public void ErroreStampante()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>(GestoreStampantiPOS.TipoInterfaccia.EthernetUDP);
                Exception errore = Assert.Throws<Exception>(() => stampante.StampaRigaArticolo("PANE", 99, 1m, 1, 1m, string.Empty, 22m, string.Empty));
                Assert.Equal("Errore della stampante n. 13", errore.Message);

                stampante.IsLanciaEccezioneInErrore = false;
                stampante.LeggiStatoFiscale(new Dictionary<Enumerazioni.ValoreStampanteFiscale, object>());
                Assert.False(stampante.StampaRigaArticolo("PANE", 1, 0m, 1, 0m, string.Empty, 22m, string.Empty));
                Assert.Equal("Errore della stampante n. 16", stampante.Errore);
            }
        }

        /// <summary>
        /// In batch (TCP) la riga sbagliata risponde ok e il suo errore arriva a FineStampa.
        /// </summary>
        [Fact]
        public void ErroreInBatchAFineStampa()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                stampante.InizioStampa();
                Assert.True(stampante.StampaRigaArticolo("PANE", 99, 1m, 1, 1m, string.Empty, 22m, string.Empty));
                Assert.Equal("Errore della stampante n. 13", Assert.Throws<Exception>(() => stampante.FineStampa()).Message);
            }
        }

        /// <summary>
        /// Senza alcuna risposta, dopo i tentativi, TimeoutException.
        /// </summary>
        [Fact]
        public void NessunaRisposta()
        {
            using (UdpClient muta = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                string nome = "127.0.0.1:" + ((IPEndPoint)muta.Client.LocalEndPoint).Port;
                StampanteAxon stampante = new StampanteAxon(nome, StampanteDriverBase.EnumLingua.Italiano, GestoreStampantiPOS.TipoInterfaccia.EthernetUDP);
                stampante.ReadTimeout = 1;
                Assert.Throws<TimeoutException>(() => stampante.AperturaCassetto());
            }
        }
    }
}
