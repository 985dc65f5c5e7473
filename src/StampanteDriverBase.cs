namespace frwStampe
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO.Ports;
    using System.Net;
    using System.Net.Sockets;
    using System.Resources;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Classe base dei driver delle stampanti fiscali: gestisce il collegamento con la stampante
    /// (seriale, TCP o UDP) e definisce i comandi che ogni driver può implementare.
    /// </summary>
    public abstract class StampanteDriverBase
    {
        /// <summary>
        /// Lingua dei messaggi del driver.
        /// </summary>
        public enum EnumLingua
        {
            Italiano
        }

        #region Costanti e Variabili

        /// <summary>
        /// Inizio di un frame.
        /// </summary>
        private const char STX = '\u0002';

        /// <summary>
        /// Fine di un frame.
        /// </summary>
        private const char ETX = '\u0003';

        /// <summary>
        /// Numero di tentativi di invio di un comando.
        /// </summary>
        private const int NumeroTentativi = 3;

        /// <summary>
        /// Risorse con i messaggi del driver.
        /// </summary>
        private static readonly ResourceManager mRisorse = new ResourceManager("frwStampe.Risorse", typeof(StampanteDriverBase).Assembly);

        /// <summary>
        /// Tipo di collegamento con la stampante.
        /// </summary>
        protected GestoreStampantiPOS.TipoInterfaccia mInterfaccia;

        /// <summary>
        /// Se vero non si attende DelayStart tra l'invio e la lettura.
        /// </summary>
        protected bool mDelayOttimizzati;

        /// <summary>
        /// Porta seriale o host:porta della stampante.
        /// </summary>
        private string mNome;

        /// <summary>
        /// Cultura dei messaggi.
        /// </summary>
        private CultureInfo mCultura;

        /// <summary>
        /// Ultimo errore.
        /// </summary>
        private string mErrore;

        /// <summary>
        /// Numero di colonne della stampante.
        /// </summary>
        private int mNumeroColonne = 40;

        /// <summary>
        /// Porta seriale aperta.
        /// </summary>
        private SerialPort mPortaSeriale;

        /// <summary>
        /// Connessione TCP aperta.
        /// </summary>
        private TcpClient mClientTcp;

        /// <summary>
        /// Socket UDP aperto.
        /// </summary>
        private UdpClient mClientUdp;

        #endregion

        /// <summary>
        /// Costruttore per una stampante su porta seriale.
        /// </summary>
        /// <param name="nome">Porta seriale della stampante</param>
        /// <param name="lingua">Lingua dei messaggi</param>
        protected StampanteDriverBase(string nome, EnumLingua lingua)
            : this(nome, lingua, GestoreStampantiPOS.TipoInterfaccia.Seriale)
        {
        }

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="nome">Porta seriale, oppure host:porta per le interfacce Ethernet</param>
        /// <param name="lingua">Lingua dei messaggi</param>
        /// <param name="tipoInterfaccia">Tipo di collegamento</param>
        protected StampanteDriverBase(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia)
        {
            this.mNome = nome;
            this.mInterfaccia = tipoInterfaccia;
            this.mCultura = new CultureInfo("it-IT");
            this.ListCharAmmessi = new List<char>(" .,;:-'\"!?*()&=_@#$");
            for (char c = 'A'; c <= 'Z'; c++)
            {
                this.ListCharAmmessi.Add(c);
                this.ListCharAmmessi.Add(char.ToLowerInvariant(c));
            }

            for (char c = '0'; c <= '9'; c++)
            {
                this.ListCharAmmessi.Add(c);
            }

            this.IsLanciaEccezioneInErrore = true;
            this.SendTimeout = 5;
            this.ReadTimeout = 10;
            this.ReadToCharTimeout = 5;
            this.DelayStart = 50;
            this.DelayLettura = 20;
            this.DelayRetry = 200;
            this.DelayBusy = 200;
        }

        #region Proprietà

        /// <summary>
        /// Caratteri che possono essere inviati alla stampante.
        /// </summary>
        protected List<char> ListCharAmmessi { get; private set; }

        /// <summary>
        /// Ultimo errore della stampante: se non è vuoto e IsLanciaEccezioneInErrore è vero viene lanciata un'eccezione.
        /// </summary>
        public string Errore
        {
            get
            {
                return this.mErrore;
            }

            set
            {
                this.mErrore = value;
                if (!string.IsNullOrEmpty(value) && this.IsLanciaEccezioneInErrore)
                {
                    throw new Exception(value);
                }
            }
        }

        /// <summary>
        /// Se lanciare un'eccezione quando la stampante segnala un errore.
        /// </summary>
        public bool IsLanciaEccezioneInErrore { get; set; }

        /// <summary>
        /// Se la stampante è un registratore telematico.
        /// </summary>
        public bool IsRegistratoreTelematico { get; set; }

        /// <summary>
        /// Secondi per l'invio di un comando.
        /// </summary>
        public int SendTimeout { get; set; }

        /// <summary>
        /// Secondi di attesa dell'inizio della risposta.
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Secondi di attesa della fine della risposta.
        /// </summary>
        public int ReadToCharTimeout { get; set; }

        /// <summary>
        /// Millisecondi di attesa tra l'invio e la lettura.
        /// </summary>
        public int DelayStart { get; set; }

        /// <summary>
        /// Millisecondi tra due letture.
        /// </summary>
        public int DelayLettura { get; set; }

        /// <summary>
        /// Millisecondi prima di reinviare un comando senza risposta.
        /// </summary>
        public int DelayRetry { get; set; }

        /// <summary>
        /// Millisecondi prima di reinviare un comando con stampante occupata.
        /// </summary>
        public int DelayBusy { get; set; }

        /// <summary>
        /// Millisecondi di attesa aggiuntiva dopo alcuni comandi.
        /// </summary>
        public int DelayAggiuntivoComandi { get; set; }

        /// <summary>
        /// Numero di colonne della stampante.
        /// </summary>
        public virtual int NumeroColonne
        {
            get { return this.mNumeroColonne; }
            set { this.mNumeroColonne = value; }
        }

        /// <summary>
        /// Colonne della descrizione di vendita.
        /// </summary>
        public virtual int NumeroColonneDescrizioneVendita
        {
            get { return this.NumeroColonne; }
        }

        /// <summary>
        /// Colonne della descrizione aggiuntiva.
        /// </summary>
        public virtual int NumeroColonneDescrizioneAggiuntiva
        {
            get { return this.NumeroColonne; }
        }

        /// <summary>
        /// Colonne della descrizione di sconto.
        /// </summary>
        public virtual int NumeroColonneDescrizioneSconto
        {
            get { return this.NumeroColonne; }
        }

        /// <summary>
        /// Colonne della descrizione aggiuntiva di sconto.
        /// </summary>
        public virtual int NumeroColonneDescrizioneAggSconto
        {
            get { return this.NumeroColonne; }
        }

        /// <summary>
        /// Numero massimo di righe fisse.
        /// </summary>
        public virtual int NumMaxRigheFisse
        {
            get { return 0; }
        }

        /// <summary>
        /// Se inviare l'aliquota nelle righe di vendita.
        /// </summary>
        protected virtual bool InviaAliquota
        {
            get { return true; }
        }

        /// <summary>
        /// Se la stampante crea da sé la copia di cortesia della fattura.
        /// </summary>
        public virtual bool IsDupliceCopiaFatturaAutomatica
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante gestisce l'invio dell'XML delle chiusure.
        /// </summary>
        public virtual bool IsGestisceComandoInvioXmlChiusure
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante emette le fatture sul fiscale.
        /// </summary>
        public virtual bool IsGestisceFattureSuFiscale
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante gestisce la modalità RT.
        /// </summary>
        public virtual bool IsGestisceModalitaRT
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante può essere programmata (aliquote e reparti).
        /// </summary>
        public virtual bool IsGestisceProgrammazione
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante gestisce le righe di vendita a zero.
        /// </summary>
        public virtual bool IsGestisceRigheVenditaZero
        {
            get { return false; }
        }

        /// <summary>
        /// Se la stampante gestisce gli storni per reparto.
        /// </summary>
        public virtual bool IsGestisceStorniPerReparto
        {
            get { return false; }
        }

        #endregion Proprietà

        #region Metodi di comunicazione

        /// <summary>
        /// Invia i caratteri alla stampante.
        /// </summary>
        /// <param name="dati">Caratteri da inviare</param>
        /// <param name="svuotaBufferLettura">Se scartare prima quanto è in attesa di essere letto</param>
        protected void WriteBytes(char[] dati, bool svuotaBufferLettura)
        {
            if (svuotaBufferLettura)
            {
                while (this.LeggiDisponibili().Length > 0)
                {
                }
            }

            byte[] bytes = Encoding.ASCII.GetBytes(dati);
            switch (this.mInterfaccia)
            {
                case GestoreStampantiPOS.TipoInterfaccia.EthernetTCP:
                    this.mClientTcp.SendTimeout = this.SendTimeout * 1000;
                    this.mClientTcp.GetStream().Write(bytes, 0, bytes.Length);
                    break;
                case GestoreStampantiPOS.TipoInterfaccia.EthernetUDP:
                    this.mClientUdp.Client.SendTimeout = this.SendTimeout * 1000;
                    this.mClientUdp.Send(bytes, bytes.Length);
                    break;
                default:
                    this.mPortaSeriale.WriteTimeout = this.SendTimeout * 1000;
                    this.mPortaSeriale.Write(bytes, 0, bytes.Length);
                    break;
            }
        }

        /// <summary>
        /// Esegue un comando.
        /// </summary>
        protected bool EseguiComando(string comando)
        {
            char[] risposta;
            return this.EseguiComando(comando, out risposta, false);
        }

        /// <summary>
        /// Esegue un comando.
        /// </summary>
        protected bool EseguiComando(string comando, bool ignoraErrore)
        {
            char[] risposta;
            return this.EseguiComando(comando, out risposta, ignoraErrore);
        }

        /// <summary>
        /// Esegue un comando e restituisce la risposta.
        /// </summary>
        protected bool EseguiComando(string comando, out char[] risposta)
        {
            return this.EseguiComando(comando, out risposta, false);
        }

        /// <summary>
        /// Invia un comando (STX + comando + ETX) e legge la risposta, ritentando fino a tre volte
        /// quando la stampante non risponde o è occupata.
        /// </summary>
        /// <param name="comando">Testo del comando</param>
        /// <param name="risposta">Ultimo frame ricevuto, STX ed ETX compresi</param>
        /// <param name="ignoraErrore">Se restituire vero anche quando la stampante segnala un errore</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        protected bool EseguiComando(string comando, out char[] risposta, bool ignoraErrore)
        {
            this.ApriConnessione();
            risposta = null;
            bool rispostaRicevuta = false;
            for (int tentativo = 0; tentativo < NumeroTentativi; tentativo++)
            {
                this.WriteBytes((STX + comando + ETX).ToCharArray(), true);
                if (!this.mDelayOttimizzati)
                {
                    Thread.Sleep(this.DelayStart);
                }

                char[] frame = this.LeggiFrame();
                if (frame == null)
                {
                    Thread.Sleep(this.DelayRetry);
                    continue;
                }

                rispostaRicevuta = true;
                risposta = frame;
                bool isBusy;
                bool esito = this.GestioneBufferRicevuto(risposta, out isBusy);
                if (isBusy)
                {
                    Thread.Sleep(this.DelayBusy);
                    continue;
                }

                return esito || ignoraErrore;
            }

            if (!rispostaRicevuta)
            {
                throw new TimeoutException();
            }

            return false;
        }

        /// <summary>
        /// Elabora la risposta della stampante.
        /// </summary>
        /// <param name="buffer">Frame ricevuto</param>
        /// <param name="isBusy">Se la stampante è occupata</param>
        /// <returns>True se è arrivata una risposta</returns>
        protected virtual bool GestioneBufferRicevuto(char[] buffer, out bool isBusy)
        {
            isBusy = false;
            return buffer != null;
        }

        /// <summary>
        /// Apre il collegamento con la stampante, se non è già aperto.
        /// </summary>
        private void ApriConnessione()
        {
            if (this.mPortaSeriale != null || this.mClientTcp != null || this.mClientUdp != null)
            {
                return;
            }

            if (this.mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.Seriale)
            {
                SerialPort seriale = new SerialPort(this.mNome, 9600, Parity.None, 8, StopBits.One);
                seriale.Open();
                this.mPortaSeriale = seriale;
                return;
            }

            int separatore = this.mNome.LastIndexOf(':');
            string host = this.mNome.Substring(0, separatore);
            int porta = int.Parse(this.mNome.Substring(separatore + 1), CultureInfo.InvariantCulture);
            if (this.mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                TcpClient client = new TcpClient();
                client.Connect(host, porta);
                this.mClientTcp = client;
            }
            else
            {
                UdpClient client = new UdpClient();
                client.Connect(host, porta);
                this.mClientUdp = client;
            }
        }

        /// <summary>
        /// Legge quanto la stampante ha già inviato, senza attendere.
        /// </summary>
        /// <returns>I byte letti, vuoto se non c'è nulla</returns>
        private byte[] LeggiDisponibili()
        {
            byte[] buffer = new byte[0];
            switch (this.mInterfaccia)
            {
                case GestoreStampantiPOS.TipoInterfaccia.EthernetTCP:
                    buffer = new byte[this.mClientTcp.Available];
                    if (buffer.Length > 0)
                    {
                        Array.Resize(ref buffer, this.mClientTcp.GetStream().Read(buffer, 0, buffer.Length));
                    }

                    break;
                case GestoreStampantiPOS.TipoInterfaccia.EthernetUDP:
                    if (this.mClientUdp.Available > 0)
                    {
                        IPEndPoint mittente = null;
                        buffer = this.mClientUdp.Receive(ref mittente);
                    }

                    break;
                default:
                    buffer = new byte[this.mPortaSeriale.BytesToRead];
                    if (buffer.Length > 0)
                    {
                        Array.Resize(ref buffer, this.mPortaSeriale.Read(buffer, 0, buffer.Length));
                    }

                    break;
            }

            return buffer;
        }

        /// <summary>
        /// Legge un frame di risposta (da STX a ETX) entro ReadTimeout per il suo inizio e ReadToCharTimeout
        /// per la sua fine; i byte fuori da un frame sono scartati.
        /// </summary>
        /// <returns>Il frame, null se non è arrivato in tempo</returns>
        private char[] LeggiFrame()
        {
            StringBuilder frame = null;
            DateTime limite = DateTime.Now.AddSeconds(this.ReadTimeout);
            while (true)
            {
                foreach (byte b in this.LeggiDisponibili())
                {
                    if (frame == null)
                    {
                        if (b == STX)
                        {
                            frame = new StringBuilder().Append(STX);
                            limite = DateTime.Now.AddSeconds(this.ReadToCharTimeout);
                        }
                    }
                    else
                    {
                        frame.Append((char)b);
                        if (b == ETX)
                        {
                            return frame.ToString().ToCharArray();
                        }
                    }
                }

                if (DateTime.Now > limite)
                {
                    return null;
                }

                Thread.Sleep(this.DelayLettura);
            }
        }

        #endregion

        #region Metodi di utilità

        /// <summary>
        /// Sostituisce con uno spazio i caratteri non ammessi dalla stampante.
        /// </summary>
        /// <param name="testo">Testo da inviare</param>
        /// <returns>Il testo formattato, vuoto se null</returns>
        protected string GetStringaFormattata(string testo)
        {
            if (testo == null)
            {
                return string.Empty;
            }

            char[] caratteri = testo.ToCharArray();
            for (int i = 0; i < caratteri.Length; i++)
            {
                if (!this.ListCharAmmessi.Contains(caratteri[i]))
                {
                    caratteri[i] = ' ';
                }
            }

            return new string(caratteri);
        }

        /// <summary>
        /// Restituisce un messaggio dalle risorse nella lingua del driver.
        /// </summary>
        /// <param name="chiave">Chiave del messaggio</param>
        protected string GetRisorsa(string chiave)
        {
            return mRisorse.GetString(chiave, this.mCultura);
        }

        /// <summary>
        /// Restituisce la descrizione di un tipo di pagamento.
        /// </summary>
        /// <param name="tipo">Tipo di pagamento</param>
        protected string GetDescrizionePagamento(Enumerazioni.TipoPagamento tipo)
        {
            return this.GetRisorsa("Pagamento" + tipo);
        }

        /// <summary>
        /// Eccezione per un comando che la stampante non gestisce.
        /// </summary>
        /// <param name="nomeMetodo">Nome del comando</param>
        private NotImplementedException ComandoNonGestito(string nomeMetodo)
        {
            return new NotImplementedException(string.Format(this.GetRisorsa("ComandoNonGestitoParametro"), nomeMetodo));
        }

        #endregion

        #region Metodi

        /// <summary>
        /// Inizio della stampa di un documento commerciale.
        /// </summary>
        public virtual bool InizioStampa()
        {
            throw this.ComandoNonGestito("InizioStampa");
        }

        /// <summary>
        /// Fine della stampa di un documento commerciale.
        /// </summary>
        public virtual bool FineStampa()
        {
            throw this.ComandoNonGestito("FineStampa");
        }

        /// <summary>
        /// Inizio della stampa di un documento non fiscale.
        /// </summary>
        public virtual bool InizioStampaNonFiscale(bool stampaIntestazione)
        {
            throw this.ComandoNonGestito("InizioStampaNonFiscale");
        }

        /// <summary>
        /// Fine della stampa di un documento non fiscale.
        /// </summary>
        public virtual bool FineStampaNonFiscale()
        {
            throw this.ComandoNonGestito("FineStampaNonFiscale");
        }

        /// <summary>
        /// Stampa una riga di vendita di un articolo.
        /// </summary>
        public virtual bool StampaRigaArticolo(string descrizione, int reparto, decimal prezzoUnitario, int quantita, decimal totale, string descrizioneAggiuntiva, decimal aliquotaReparto, string aliquotaNatura)
        {
            throw this.ComandoNonGestito("StampaRigaArticolo");
        }

        /// <summary>
        /// Stampa una riga di vendita per reparto.
        /// </summary>
        public virtual bool StampaRigaReparto(int reparto, decimal prezzoUnitario, int quantita, decimal totale, string descrizioneAggiuntiva, int aliquotaReparto, string aliquotaNatura)
        {
            throw this.ComandoNonGestito("StampaRigaReparto");
        }

        /// <summary>
        /// Stampa la descrizione aggiuntiva dell'articolo.
        /// </summary>
        public virtual bool StampaDescrizioneAggiuntivaArticolo(string descrizione)
        {
            throw this.ComandoNonGestito("StampaDescrizioneAggiuntivaArticolo");
        }

        /// <summary>
        /// Stampa il codice fiscale o la partita IVA.
        /// </summary>
        public virtual bool StampaCodFiscPIva(string codice)
        {
            throw this.ComandoNonGestito("StampaCodFiscPIva");
        }

        /// <summary>
        /// Stampa il codice della lotteria.
        /// </summary>
        public virtual bool StampaCodiceLotteria(string codiceLotteria)
        {
            throw this.ComandoNonGestito("StampaCodiceLotteria");
        }

        /// <summary>
        /// Stampa un codice a barre.
        /// </summary>
        public virtual bool StampaBarcode(string valore, Enumerazioni.EnumCodiciABarre tipoCodice)
        {
            throw this.ComandoNonGestito("StampaBarcode");
        }

        /// <summary>
        /// Stampa le righe fisse.
        /// </summary>
        public virtual bool StampaRigheFisse(string[] messaggio)
        {
            throw this.ComandoNonGestito("StampaRigheFisse");
        }

        /// <summary>
        /// Stampa le righe di cortesia.
        /// </summary>
        public virtual bool StampaRigheCortesia(string[] messaggio)
        {
            throw this.ComandoNonGestito("StampaRigheCortesia");
        }

        /// <summary>
        /// Stampa la riga del pagamento.
        /// </summary>
        public virtual bool StampaPagamento(decimal importo, Enumerazioni.TipoPagamento tipo, string descrizione, decimal residuo)
        {
            throw this.ComandoNonGestito("StampaPagamento");
        }

        /// <summary>
        /// Stampa il pagamento che chiude un annullo o un reso RT.
        /// </summary>
        public virtual bool StampaPagamentoAnnulloResoRT(decimal totale, Enumerazioni.TipoPagamento tipo, string descrizione, decimal residuo)
        {
            throw this.ComandoNonGestito("StampaPagamentoAnnulloResoRT");
        }

        /// <summary>
        /// Restituisce l'indice del pagamento in funzione del tipo.
        /// </summary>
        public virtual void GetIndicePagamento(Enumerazioni.TipoPagamento tipoPagamento, out string indice, out string sottoindice)
        {
            throw this.ComandoNonGestito("GetIndicePagamento");
        }

        /// <summary>
        /// Inizio della stampa di una fattura.
        /// </summary>
        public virtual bool InizioFattura(string numero, decimal totale)
        {
            throw this.ComandoNonGestito("InizioFattura");
        }

        /// <summary>
        /// Stampa i dati del cliente nella fattura.
        /// </summary>
        public virtual bool StampaDatiClienteFattura(string[] righeCliente, string clienteCodiceFiscale, string clientePartitaIva)
        {
            throw this.ComandoNonGestito("StampaDatiClienteFattura");
        }

        /// <summary>
        /// Fine della stampa di una fattura.
        /// </summary>
        public virtual bool FineFattura(string descrizione, decimal totale)
        {
            throw this.ComandoNonGestito("FineFattura");
        }

        /// <summary>
        /// Annulla la fattura in corso.
        /// </summary>
        public virtual bool AnnullaFattura()
        {
            throw this.ComandoNonGestito("AnnullaFattura");
        }

        /// <summary>
        /// Inizio di una nota di credito.
        /// </summary>
        public virtual bool InizioNotaDiCredito(string numeroProgressivo, decimal totale)
        {
            throw this.ComandoNonGestito("InizioNotaDiCredito");
        }

        /// <summary>
        /// Reso di un documento commerciale.
        /// </summary>
        public virtual bool ResoDocumentoCommerciale(int numChiusura, int numScontrino, DateTime data, string serialeRT)
        {
            throw this.ComandoNonGestito("ResoDocumentoCommerciale");
        }

        /// <summary>
        /// Visualizza un messaggio sul display.
        /// </summary>
        public virtual bool VisualizzaMessaggioDisplay(string messaggio)
        {
            throw this.ComandoNonGestito("VisualizzaMessaggioDisplay");
        }

        /// <summary>
        /// Apre il cassetto.
        /// </summary>
        public virtual bool AperturaCassetto()
        {
            throw this.ComandoNonGestito("AperturaCassetto");
        }

        /// <summary>
        /// Avanzamento della carta.
        /// </summary>
        public virtual bool AvanzamentoCarta(int numRighe)
        {
            throw this.ComandoNonGestito("AvanzamentoCarta");
        }

        /// <summary>
        /// Chiusura giornaliera.
        /// </summary>
        public virtual bool ChiusuraGiornaliera()
        {
            throw this.ComandoNonGestito("ChiusuraGiornaliera");
        }

        /// <summary>
        /// Stampa il DGFE di un giorno tra due numeri.
        /// </summary>
        public virtual bool StampaDGFE(DateTime data, int daNumero, int aNumero)
        {
            throw this.ComandoNonGestito("StampaDGFE");
        }

        /// <summary>
        /// Stampa il DGFE tra due date.
        /// </summary>
        public virtual bool StampaDGFE(DateTime daData, DateTime aData)
        {
            throw this.ComandoNonGestito("StampaDGFE");
        }

        /// <summary>
        /// Restituisce il numero dell'ultimo scontrino.
        /// </summary>
        public virtual int GetNumeroScontrino()
        {
            throw this.ComandoNonGestito("GetNumeroScontrino");
        }

        /// <summary>
        /// Restituisce il numero dell'ultima chiusura.
        /// </summary>
        public virtual int GetNumeroUltimaChiusura()
        {
            throw this.ComandoNonGestito("GetNumeroUltimaChiusura");
        }

        /// <summary>
        /// Restituisce il numero della chiusura corrente.
        /// </summary>
        public virtual int GetNumeroChiusuraCorrente()
        {
            throw this.ComandoNonGestito("GetNumeroChiusuraCorrente");
        }

        /// <summary>
        /// Legge lo stato fiscale.
        /// </summary>
        public virtual bool LeggiStatoFiscale(Dictionary<Enumerazioni.ValoreStampanteFiscale, object> dizStato)
        {
            throw this.ComandoNonGestito("LeggiStatoFiscale");
        }

        /// <summary>
        /// Legge lo stato del registratore telematico.
        /// </summary>
        public virtual bool LeggiStatoRT(Dictionary<Enumerazioni.ValoreRT, object> dizStatoRT)
        {
            throw this.ComandoNonGestito("LeggiStatoRT");
        }

        /// <summary>
        /// Legge lo stato fiscale e RT.
        /// </summary>
        public virtual bool LeggiStato(Dictionary<Enumerazioni.ValoreStampanteFiscale, object> dizStato, Dictionary<Enumerazioni.ValoreRT, object> dizStatoRT)
        {
            throw this.ComandoNonGestito("LeggiStato");
        }

        /// <summary>
        /// Legge un valore dello stato fiscale.
        /// </summary>
        public virtual object LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale valore)
        {
            throw this.ComandoNonGestito("LeggiValoreStatoFiscale");
        }

        /// <summary>
        /// Restituisce lo stato riepilogativo del registratore telematico.
        /// </summary>
        public virtual StatoRegistratoreTelematico GetStatoRiepilogativoRT()
        {
            throw this.ComandoNonGestito("GetStatoRiepilogativoRT");
        }

        /// <summary>
        /// Legge lo stato delle chiusure telematiche.
        /// </summary>
        public virtual List<ChiusuraTelematicaDTO> LeggiStatoChiusureTelematiche(DateTime daData, int maxChiusure)
        {
            throw this.ComandoNonGestito("LeggiStatoChiusureTelematiche");
        }

        /// <summary>
        /// Se il registratore è nel periodo di inattività.
        /// </summary>
        public virtual bool IsPeriodoInattivoRT()
        {
            throw this.ComandoNonGestito("IsPeriodoInattivoRT");
        }

        /// <summary>
        /// Invia le chiusure pendenti.
        /// </summary>
        public virtual bool InviaChiusurePendenti()
        {
            throw this.ComandoNonGestito("InviaChiusurePendenti");
        }

        /// <summary>
        /// Inizializza i parametri della stampante.
        /// </summary>
        public virtual object[] InizializzaParametri(object[] parametri)
        {
            throw this.ComandoNonGestito("InizializzaParametri");
        }

        /// <summary>
        /// Legge le aliquote.
        /// </summary>
        public virtual List<IvaDTO> LeggiAliquote()
        {
            throw this.ComandoNonGestito("LeggiAliquote");
        }

        /// <summary>
        /// Scrive le aliquote.
        /// </summary>
        public virtual void ScriviAliquote(List<IvaDTO> lista)
        {
            throw this.ComandoNonGestito("ScriviAliquote");
        }

        /// <summary>
        /// Legge i reparti.
        /// </summary>
        public virtual List<RepartoDTO> LeggiReparti(int num = 0)
        {
            throw this.ComandoNonGestito("LeggiReparti");
        }

        /// <summary>
        /// Scrive i reparti.
        /// </summary>
        public virtual void ScriviReparti(List<RepartoDTO> lista)
        {
            throw this.ComandoNonGestito("ScriviReparti");
        }

        /// <summary>
        /// Restituisce il numero di colonne del display.
        /// </summary>
        public virtual int GetNumeroColonneDisplay()
        {
            return 20;
        }

        /// <summary>
        /// Restituisce la descrizione di un codice di errore della stampante.
        /// </summary>
        /// <param name="codErrore">Codice di errore</param>
        /// <param name="ritorno">Livello dell'errore</param>
        public virtual string GetErroreStampanteFromCodice(string codErrore, out int ritorno)
        {
            ritorno = 0;
            return string.Empty;
        }

        #endregion
    }
}
