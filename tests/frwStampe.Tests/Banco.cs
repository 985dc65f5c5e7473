namespace frwStampe.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using frwStampe.Simulatore;

    /// <summary>
    /// Stampante simulata avviata nel processo dei test, con i driver collegati su TCP, UDP o seriale (coppia di pty di socat).
    /// </summary>
    public sealed class Banco : IDisposable
    {
        #region Costanti e Variabili

        /// <summary>
        /// Processo socat della coppia seriale.
        /// </summary>
        private Process mSocat;

        /// <summary>
        /// Capi della coppia seriale.
        /// </summary>
        private string mCapoStampante, mCapoDriver;

        /// <summary>
        /// Porta TCP in ascolto.
        /// </summary>
        private int mPortaTcp;

        #endregion

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="modello">Modello della stampante simulata</param>
        /// <param name="firmware">Firmware, null per quello del modello</param>
        public Banco(string modello = "sf20", string firmware = null)
        {
            this.Stampante = new StampanteSimulata(modello);
            this.Stampante.Firmware = firmware ?? this.Stampante.Firmware;
        }

        #region Proprietà

        /// <summary>
        /// La stampante simulata.
        /// </summary>
        public StampanteSimulata Stampante { get; private set; }

        #endregion

        #region Metodi

        /// <summary>
        /// Crea un driver Axon collegato alla stampante simulata.
        /// </summary>
        public T Driver<T>(GestoreStampantiPOS.TipoInterfaccia tipo = GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
        {
            string nome;
            if (tipo == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                this.mPortaTcp = this.mPortaTcp > 0 ? this.mPortaTcp : this.Stampante.AvviaTcp(0);
                nome = "127.0.0.1:" + this.mPortaTcp;
            }
            else if (tipo == GestoreStampantiPOS.TipoInterfaccia.EthernetUDP)
            {
                nome = "127.0.0.1:" + this.Stampante.AvviaUdp(0);
            }
            else
            {
                nome = this.Seriale();
            }

            return (T)Activator.CreateInstance(typeof(T), nome, StampanteDriverBase.EnumLingua.Italiano, tipo);
        }

        /// <summary>
        /// Crea una coppia di pty con socat, collega la stampante a un capo e restituisce l'altro.
        /// </summary>
        public string Seriale()
        {
            string nome = Path.Combine(Path.GetTempPath(), "frwStampe" + Guid.NewGuid().ToString("N"));
            this.mCapoStampante = nome + "a";
            this.mCapoDriver = nome + "b";
            this.mSocat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", this.mCapoStampante, this.mCapoDriver));
            for (int i = 0; i < 100 && !(File.Exists(this.mCapoStampante) && File.Exists(this.mCapoDriver)); i++)
            {
                Thread.Sleep(50);
            }

            this.Stampante.AvviaSeriale(this.mCapoStampante);
            return this.mCapoDriver;
        }

        /// <summary>
        /// Se la stampante ha stampato la riga su carta.
        /// </summary>
        public bool Stampato(string riga)
        {
            return this.Stampante.Carta.Contains("| " + riga);
        }

        /// <summary>
        /// Uno scontrino con un articolo pagato in contanti.
        /// </summary>
        public static void Scontrino(StampanteAxonSF20 stampante, string descrizione, decimal prezzo)
        {
            stampante.InizioStampa();
            stampante.StampaRigaArticolo(descrizione, 1, prezzo, 1, prezzo, string.Empty, 22m, string.Empty);
            stampante.StampaPagamento(prezzo, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);
            stampante.FineStampa();
        }

        /// <summary>
        /// Ferma la stampante e rimuove la coppia seriale.
        /// </summary>
        public void Dispose()
        {
            this.Stampante.Ferma();
            if (this.mSocat != null)
            {
                this.mSocat.Kill();
                this.mSocat.WaitForExit();
                File.Delete(this.mCapoStampante);
                File.Delete(this.mCapoDriver);
            }
        }

        #endregion
    }
}
