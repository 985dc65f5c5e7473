using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace frwStampe
{
    public class StampanteAxonSF20 : StampanteAxon
    {
        //Prima di fw 66.4 non c'è la gestione delle righe di vendita a zero
        protected bool mGestisceVenditeZero = false;
        //Prima di fw 66.4 non c'è la possibilità di gestire gli storni per reparto
        protected bool mGestisceResoPerReparto = false;
        //Prima di 66.4 non c'è il comando per gestire il parametro delle righe vendita a zero
        protected bool mGestisceParametroVenditeZero = false;
        //Prima di 66.4 non c'è il comando per gestire il parametro del reso per reparto
        protected bool mGestisceParametroResoPerReparto = false;
        //Prima di fw 64.0  non ci sono i messaggi di errore di registratore telematico
        protected bool mMessaggiRT = false;
        //prima di fw 66.4 non c'è la possibilità di richiedere lo stato delle chiusure pendenti
        protected bool mIsAbilitataRichiestaChiusurePendenti = false;
        //prima di fw 66.4 non c'è la possibilità di richiedere l'invio delle chisure telematiche
        protected bool mIsAbilitatoInvioChiusurePendenti = false;
        //Prima di 55.0 non c’è possibilità di gestire i doc commerciali più di 12 giorni indietro
        protected bool mAnnulloDocumentoCommercialeV2 = false;
        //Prima di 55.0 non c’è possibilità di gestire i doc commerciali più di 12 giorni indietro
        protected bool mResoDocumentoCommercialeV2 = false;

        // Numero di scontrino letto durante le ottimizzazioni di rete
        private int mNumScontrinoBuffer = 0;


        // Versione firmware della stampante
        protected System.Version mFirmware;

        /// <summary>
        /// Valore letto dalla stampante per la gestione delle righe di vendita a zero
        /// </summary>
        private bool? mIsGestisceRigheVenditaZero = null;

        /// <summary>
        /// Attiva il controllo della gestione inattività.
        /// </summary>
        private bool mControllaInattivita = false;

        /// <summary>
        /// Indica se cancellare il periodo di inattività del RT, se è attivo.
        /// </summary>
        public bool CancellaPeriodoInattivo { get; set; }

        #region Proprieta

        #region Esclusive stampante

        public override bool IsGestisceProgrammazione
        {
            get { return true; }
        }

        public override bool IsGestisceModalitaRT
        {
            get { return true; }
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) restituisce se: 
        /// la frw dispositivo è abilitata alla gestione delle righe di vendita a zero
        /// Va chiamato InizializzaParametri per settare i valori di default per lo scontrino 
        /// </summary>
        public override bool IsGestisceRigheVenditaZero
        {
            get
            {
                bool risultato = false;

                ImpostaParametriFirmware();

                if (mGestisceVenditeZero)
                {
                    // The printer's answer is cached after the first successful read, until InizializzaParametri
                    // writes the parameter. A failed read leaves the cache empty, so the next call asks again.
                    if (mIsGestisceRigheVenditaZero.HasValue)
                    {
                        return mIsGestisceRigheVenditaZero.Value;
                    }

                    char[] risposta;

                    if (EseguiComando(",/14/", out risposta))
                    {

                        string[] valori = GetDati(risposta, false);

                        if (valori != null && valori.Length > 0)
                        {
                            // Only "1" in the first field counts as enabled, and any other value
                            // is cached as false.
                            if (valori[0] == "1")
                            {
                                mIsGestisceRigheVenditaZero = true;
                            }
                            else
                            {
                                mIsGestisceRigheVenditaZero = false;
                            }

                            risultato = mIsGestisceRigheVenditaZero.Value;
                        }
                        else
                        {
                            risultato = false;
                        }
                    }
                    else
                    {
                        risultato = false;
                    }
                }

                return risultato;
            }
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) restituisce se: 
        /// prodotto frw dispositivo è abilitata alla gestione dei reparti negativi per stornarli
        /// Va chiamato InizializzaParametri per settare i valori di default per lo scontrino 
        /// </summary>
        public override bool IsGestisceStorniPerReparto
        {
            get
            {
                bool risultato = false;

                ImpostaParametriFirmware();

                // Unlike the zero-sale property, this answer is not cached and the printer is
                // queried on every access. The second field of the reply decides the result.
                if (mGestisceResoPerReparto)
                {
                    char[] risposta;

                    if (EseguiComando(",/15/", out risposta))
                    {
                        string[] valori = GetDati(risposta, false);

                        if (valori != null && valori.Length > 0)
                        {
                            if (valori[1] == "1")
                            {
                                risultato = true;
                            }
                            else
                            {
                                risultato = false;
                            }
                        }
                        else
                        {
                            risultato = false;
                        }
                    }
                    else
                    {
                        risultato = false;
                    }
                }

                return risultato;
            }
        }

        #endregion

        #region Gestione colonne

        public override int NumeroColonneDescrizioneAggiuntiva
        {
            get { return 48; }
        }

        public override int NumeroColonneDescrizioneSconto
        {
            get { return 20; }
        }

        public override int NumeroColonneDescrizioneAggSconto
        {
            get { return 30; }
        }

        public virtual int NumeroColonneDescrizioneClienteFattura
        {
            get { return 32; }
        }

        #endregion

        # endregion

        public StampanteAxonSF20(string nome, EnumLingua lingua) : base(nome, lingua)
        {
            // '+' is added only if missing, so the allowed character list never holds duplicates.
            if (!this.ListCharAmmessi.Contains('+'))
            {
                this.ListCharAmmessi.Add('+');
            }
        }

        public StampanteAxonSF20(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia) : base(nome, lingua, tipoInterfaccia)
        {
            if (!ListCharAmmessi.Contains('+'))
            {
                ListCharAmmessi.Add('+');
            }

            // Network links use shorter delays than the base class. Only UDP also turns on
            // mDelayOttimizzati.
            if (tipoInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetUDP)
            {
                DelayRetry = 40;
                DelayStart = 10;
                DelayLettura = 10;
                DelayBusy = 40;
                mDelayOttimizzati = true;
            }
            else if (tipoInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                DelayRetry = 40;
                DelayStart = 10;
                DelayLettura = 10;
                DelayBusy = 40;
            }

        }

        #region Ottimizzazioni rete

        /// <summary>
        /// Always returning false makes the sale line methods send an empty VAT rate field.
        /// </summary>
        protected override bool InviaAliquota
        {
            get
            {
                // Non serve e può dare errore.
                return false;
            }
        }

        /// <summary>
        /// Per l'inizio di stampa di documenti che necessitano della memorizzazione di dati per non compromentere il registatore.
        /// Esegue il controllo dello stato
        /// </summary>
        protected void InizioComandiBatch()
        {
            // Buffering is used only on TCP, so on other links both batch methods do nothing.
            if (mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                // Aggiorna variabili interne da firmware
                bool controllo = IsGestisceRigheVenditaZero;

                EseguiComando("q/4");

                mBufferAttivo = true;
            }
        }

        /// <summary>
        /// Per la fine della stampa di documenti che necessitano della memorizzazione di dati per non compromentere il registatore.
        /// </summary>
        /// <param name="fiscale">Fiscale o Non fiscale</param>
        protected void FineComandiBatch(bool fiscale = true)
        {
            if (mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                if (mBufferAttivo)
                {
                    int sendTimeout = SendTimeout;
                    int readTimeout = ReadTimeout;
                    int readToCharTimeout = ReadToCharTimeout;

                    // Closing the buffer can take a long time, so the three timeouts are raised to
                    // 60. The finally block restores the caller's values even when a command
                    // throws.
                    SendTimeout = 60;
                    ReadTimeout = 60;
                    ReadToCharTimeout = 60;
                    try
                    {

                        // Esegue il comando di chiusura stampa nel caso sia fiscale
                        if (fiscale)
                        {
                            EseguiComando("0/");
                        }

                        EseguiComando("q/5");

                        // The flag is cleared before the result is read. If reading the result
                        // sets Errore, the Errore setter calls this method again, and with the
                        // flag already false that nested call returns at once instead of looping.
                        mBufferAttivo = false;

                        // Tenta di leggere il risultato da stampante.
                        // Se ci sono problemi di stampa dovrebbe scatenare un errore a seconda della configurazione della frw, altrimenti posso controllarlo nei blocchi chiamanti 
                        char[] risposta;

                        if (EseguiComando("q/6", out risposta))
                        {
                            string[] valori = GetDati(risposta, true);

                            // In the buffered result, field 5 is the error code and field 6 is a
                            // hex status byte. The error is raised only when the code is not "00"
                            // and the status is not 1. A status that cannot be parsed is treated
                            // as 2, so the error is still raised.
                            if (valori.Length > 7)
                            {
                                string codErrore = valori[5];
                                if (codErrore != "00")
                                {
                                    string statoRegistratore = valori[6];
                                    int intstatoReg = 0;
                                    statoRegistratore = "0x" + statoRegistratore;
                                    try
                                    {
                                        intstatoReg = Convert.ToInt32(statoRegistratore, 16);
                                    }
                                    catch {
                                        intstatoReg = 2;
                                    }

                                    if (intstatoReg != 1)
                                    {
                                        int ritorno;
                                        Errore = GetErroreStampanteFromCodice(codErrore, out ritorno);
                                    }
                                }

                                // The receipt number from field 14 is kept for the next
                                // GetNumeroScontrino call. A value that does not parse stores 0,
                                // which that method treats as "nothing buffered".
                                if (fiscale)
                                {
                                    int num;
                                    int.TryParse(valori[14], out num);
                                    mNumScontrinoBuffer = num;
                                }
                            }
                        }
                    }
                    finally
                    {
                        SendTimeout = sendTimeout;
                        ReadTimeout = readTimeout;
                        ReadToCharTimeout = readToCharTimeout;
                    }
                }
            }
        }

        /// <summary>
        /// Restituisce il numero dello scontrino attuale
        /// </summary>
        /// <returns>Numero progressivo del documento</returns>
        public override int GetNumeroScontrino()
        {
            // A buffered number is returned once and then reset, so a second call with nothing
            // buffered asks the printer again.
            if (mNumScontrinoBuffer > 0)
            {
                int num = mNumScontrinoBuffer;
                mNumScontrinoBuffer = 0;
                return num;
            }

            // Over TCP, opening and closing an empty batch is how the number gets read, because
            // FineComandiBatch stores it in mNumScontrinoBuffer.
            if (mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
            {
                InizioComandiBatch();
                FineComandiBatch(true);

                int num = mNumScontrinoBuffer;
                mNumScontrinoBuffer = 0;
                return num;
            }
            else
            {
                return base.GetNumeroScontrino();
            }
        }

        /// <summary>
        /// Imposta la descrizione per l'errore di stampa.
        /// </summary>
        public new string Errore
        {
            get { return base.Errore; }
            set
            {
                // Se c'è un errore e quindi si esce per eccezione chiudo l'eventuale buffer aperto per evitare che non torni più indietro al richiamata corrente.
                // Rompendo quindi i blocchi tipo: 
                // stmp.InizioStampa();  stmp.inviaChiusura();
                if (!string.IsNullOrEmpty(value) && this.IsLanciaEccezioneInErrore)
                {
                    FineComandiBatch(true);
                }

                base.Errore = value;
            }
        }

        /// <summary>
        /// Inizio della stampa fiscale
        /// </summary>
        public override bool InizioStampa()
        {
            mControllaInattivita = true;

            ImpostaParametriFirmware();

            // Esegui prima della lettura stato. In caso di fw AXN 53 toglie segalazione inattività
            EseguiComando("W/");

            //se si può pregatta l'informazione della gestione delle righe a zero
            InizioComandiBatch();

            return true;
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) effettua la chiusura
        /// della stampa corrente dopo un InizioStampa
        /// </summary>
        /// <returns>Se ha successo o meno</returns>
        public override bool FineStampa()
        {
            mControllaInattivita = false;

            // Chiudi il buffer se attivo
            FineComandiBatch(true);

            return true;
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) inizia la fase 
        /// di stampa di un documento NON fiscale.
        /// </summary>
        /// <param name="stampaIntestazione">Se stampare l'intestazione</param>
        /// <returns>Se ha successo o meno</returns>
        public override bool InizioStampaNonFiscale(bool stampaIntestazione)
        {
            // Qui inizializzo le ottimizzazioni di rete
            InizioComandiBatch();

            return base.InizioStampaNonFiscale(stampaIntestazione);
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) effettua la chiusura
        /// della stampa corrente dopo un InizioStampaNonFiscale
        /// </summary>
        /// <returns>Se ha successo o meno</returns>
        public override bool FineStampaNonFiscale()
        {
            // The base close runs first and the buffer is flushed afterwards. This is a non-fiscal
            // flush, so no fiscal closing command is sent.
            bool risp = base.FineStampaNonFiscale();

            // Qui chiudo il buffer
            FineComandiBatch(false);

            return risp;
        }

        #endregion

        /// <summary>
        /// Dati Intestazione fattura
        /// </summary>
        public bool StampaDatiClienteFattura(string ragioneSociale, string nome, string cognome, string indirizzo, string citta,
                                         string cap, string provincia, string codiceFiscale, string partitaIva)
        {
            string comando = null;

            if (!string.IsNullOrEmpty(ragioneSociale))
            {
                ragioneSociale = GetStringaFormattata(ragioneSociale);
                //trimma la stringa troppo lunga
                if (ragioneSociale.Length > NumeroColonneDescrizioneClienteFattura)
                {
                    ragioneSociale = ragioneSociale.Substring(0, NumeroColonneDescrizioneClienteFattura);
                }
            }

            if (!string.IsNullOrEmpty(nome))
            {
                nome = GetStringaFormattata(nome);
                if (nome.Length > NumeroColonneDescrizioneClienteFattura)
                {
                    nome = nome.Substring(0, NumeroColonneDescrizioneClienteFattura);
                }
            }

            if (!string.IsNullOrEmpty(cognome))
            {
                cognome = GetStringaFormattata(cognome);
                if (cognome.Length > NumeroColonneDescrizioneClienteFattura)
                {
                    cognome = cognome.Substring(0, NumeroColonneDescrizioneClienteFattura);
                }
            }

            if (!string.IsNullOrEmpty(indirizzo))
            {
                indirizzo = GetStringaFormattata(indirizzo);
                if (indirizzo.Length > NumeroColonneDescrizioneClienteFattura)
                {
                    indirizzo = indirizzo.Substring(0, NumeroColonneDescrizioneClienteFattura);
                }
            }

            if (!string.IsNullOrEmpty(citta))
            {
                citta = GetStringaFormattata(citta);
                if (citta.Length > NumeroColonneDescrizioneClienteFattura)
                {
                    citta = citta.Substring(0, NumeroColonneDescrizioneClienteFattura);
                }
            }

            comando = string.Format(
                "J/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}/{9}/{10}/{11}/{12}/{13}/", //Comando

                ragioneSociale, // Ragione Sociale
                string.Empty, // Titolo
                nome, // Nome
                cognome, // Cognome
                indirizzo, //Indirizzo
                string.Empty, // Indirizzo 2
                string.Empty, // Indirizzo 3
                citta, // Indirizzo 4 - City
                string.Empty, // Indirizzo 5
                string.IsNullOrEmpty(codiceFiscale) ? partitaIva : codiceFiscale, // Codice fiscale o partita iva
                cap, //Cap
                string.IsNullOrEmpty(provincia) ? string.Empty : provincia.ToUpper(), // Prov
                string.Empty, // Titolo aggiuntivo
                string.Empty // Testo aggiuntivo
                );

            return EseguiComando(comando);
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) Stampa una riga di articolo
        /// su scontrino già aperto
        /// </summary>
        /// <param name="descrizione">Descrizione dell'articolo</param>
        /// <param name="reparto">Numero reparto relativo all'articolo</param>
        /// <param name="prezzoUnitario">Prezzo unitario dell'articolo 
        /// (può significare il prezzo totale se quantita = 1)</param>
        /// <param name="quantita">Quantita dell'articolo</param>
        /// <param name="totale">Totale dell'articolo(prezzo * quantita)</param>
        /// <param name="descrizioneAggiuntiva">Descrizione aggiuntiva dell'articolo: se presente stampa il prezzo dell'articolo, 
        /// altrimenti no, se su 2 righe stampa 2 volte la descrizione aggiuntiva
        /// </param>
        /// <param name="aliquotaReparto">Aliquota iva del reparto da 0 a 2</param>
        /// <param name="aliquotaNatura">Natura di aliquota se aliquota 0 esente IVA</param>
        /// <returns>Se ha successo o meno</returns>
        public override bool StampaRigaArticolo(string descrizione, int reparto, decimal prezzoUnitario, int quantita,
                                                decimal totale, string descrizioneAggiuntiva,
                                                decimal aliquotaReparto, string aliquotaNatura)
        {
            string sReparto = reparto.ToString("00");
            // The invariant-style dot is forced whatever the current culture. For example, 22
            // gives "22.00" and quantity 2 gives "2.000".
            string sAliquotaReparto = aliquotaReparto.ToString("#0.00").Replace(',', '.');
            string sPrezzo = GetFormatoImportoFiscale(prezzoUnitario);
            string sQuantita = quantita.ToString("#0.000").Replace(',', '.');

            if (descrizione != string.Empty)
            {
                descrizione = GetStringaFormattata(descrizione);
                // The description is padded and cut to exactly NumeroColonneDescrizioneVendita
                // characters. An empty description is sent as is.
                descrizione = descrizione.PadRight(NumeroColonneDescrizioneVendita).Substring
                    (0, NumeroColonneDescrizioneVendita);
            }

            if (!string.IsNullOrEmpty(descrizioneAggiuntiva))
            {
                descrizioneAggiuntiva = GetStringaFormattata(descrizioneAggiuntiva);
                descrizioneAggiuntiva =
                    descrizioneAggiuntiva.PadRight(NumeroColonneDescrizioneAggiuntiva).Substring(0,
                                                                                                 NumeroColonneDescrizioneAggiuntiva);
            }

            if (!InviaAliquota)
            {
                sAliquotaReparto = string.Empty;
            }

            // The placeholders are not in argument order. The fields go out as description,
            // additional description, quantity, price, department and rate.
            string comando = string.Format(
                //Comando
                "3/S/{0}/{4}/{1}/{2}/{3}/{5}//",
                //Parametri
                descrizione, //Descrizione articolo
                sQuantita, // Quantità
                sPrezzo, // Prezzo
                sReparto, // Reparto
                descrizioneAggiuntiva, // Descrizione Aggiuntiva
                sAliquotaReparto
                );

            return EseguiComando(comando);
        }

        #region Metodi esclusivi stampante

        /// <summary>
        /// Stampa una riga di vendita per reparto, senza descrizione dell'articolo.
        /// </summary>
        public override bool StampaRigaReparto(int reparto, decimal prezzoUnitario, int quantita, decimal totale, string descrizioneAggiuntiva,
        int aliquotaReparto, string aliquotaNatura)
        {
            string sReparto = reparto.ToString("00");
            string sAliquotaReparto = aliquotaReparto.ToString();
            string sPrezzo = GetFormatoImportoFiscale(prezzoUnitario);
            string sQuantita = quantita.ToString("#0.000").Replace(',', '.');

            if (descrizioneAggiuntiva != string.Empty)
            {
                descrizioneAggiuntiva = GetStringaFormattata(descrizioneAggiuntiva);
                descrizioneAggiuntiva =
                    descrizioneAggiuntiva.PadRight(NumeroColonneDescrizioneAggiuntiva).Substring(0,
                                                                                                 NumeroColonneDescrizioneAggiuntiva);
            }

            if (!InviaAliquota)
            {
                sAliquotaReparto = string.Empty;
            }

            string comando = string.Format(
                //Comando
                "3/S/{0}/{4}/{1}/{2}/{3}/{5}//",
                //Parametri
                string.Empty, //Descrizione articolo
                sQuantita, // Quantità
                sPrezzo, // Prezzo
                sReparto, // Reparto
                descrizioneAggiuntiva, // Descrizione Aggiuntiva
                sAliquotaReparto
                );

            return EseguiComando(comando);
        }

        /// <summary>
        /// Esegue l'annullo di uno scontrino.
        /// Il numero di scontrino, di chiusura e serialert sono obbligatori.
        /// </summary>
        /// <param name="numChiusura">Numero di chiusura dello scontrino</param>
        /// <param name="serialeRT">Seriale rt dello scontrino</param>
        /// <param name="numScontrino">Numero dello scontrino da annullare</param>
        /// <param name="data">Data dello scontrino</param>
        /// <param name="annullato">Risultato dell'esecuzione del comando di controllo dell'annulla fiscale, se presente</param>
        /// <returns>Risultato dell'operazione</returns>
        public bool AnnulloDocumentoCommerciale(int numChiusura, int numScontrino, DateTime data, string serialeRT, out bool annullato)
        {
            bool risp = true;

            int sendTimeout = SendTimeout;
            int readTimeout = ReadTimeout;
            int readToCharTimeout = ReadToCharTimeout;

            SendTimeout = 60;
            ReadTimeout = 60;
            ReadToCharTimeout = 60;
            try
            {
                annullato = false;

                // Verifico prima delle versioni, la gestione degli annulli/resi per doc commercialia
                ImpostaParametriFirmware();

                string comando;
                // This pre-check runs only on firmware 55.0 or later and only for a receipt from
                // an earlier closure. Receipts from the current closure are marked annullato
                // without any query.
                if (mAnnulloDocumentoCommercialeV2)
                {
                    // Scendo nel caso di scontrino di altra chisura
                    if (GetNumeroChiusuraCorrente() != numChiusura)
                    {
                        // Controlla prima di eseguire il comando che non sia già annullato
                        comando = string.Format(
                            //Comando
                            "z/{0}//2/",
                            //Parametri
                            numChiusura);

                        char[] risposta;
                        if (EseguiComando(comando, out risposta))
                        {
                            string[] valori = GetDati(risposta, false);

                            comando = ",/7/";

                            char[] risposta1;
                            if (EseguiComando(comando, out risposta1))
                            {
                                string[] valori1 = GetDati(risposta1, false);

                                // annullato is set only when both replies are non-empty and their
                                // first fields match.
                                if (valori.Length > 0
                                    && valori1.Length > 0
                                    && string.Equals(valori[0], valori1[0]))
                                {
                                    // Se è stato abilitato l'annullo, lo prende per valido
                                    annullato = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non effettua nessun controllo e passa direttamente all'annullo
                        annullato = true;
                    }
                }

                // The void command is sent whatever the pre-check found. annullato only reports
                // the check to the caller.
                comando = string.Format( //Comando
                    "+/1/{0}/{1}/{2}/",
                    data.ToString("ddMMyyyy"),
                    numChiusura, //Parametri
                    numScontrino
                    );

                risp = EseguiComando(comando);
                // The extra second of wait gives the printer time to finish the void before the
                // next command. The finally block then restores the timeouts raised above.
                System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 1000);
            }
            finally
            {
                SendTimeout = sendTimeout;
                ReadTimeout = readTimeout;
                ReadToCharTimeout = readToCharTimeout;
            }

            return risp;
        }

        /// <summary>
        /// Imposta le funzionalità gestite in base alla versione firmware
        /// </summary>
        protected virtual void ImpostaParametriFirmware()
        {
            try
            {
                System.Version versione664 = new System.Version("66.4");
                System.Version versione550 = new System.Version("55.0");
                System.Version versione640 = new System.Version("64.0");

                // The firmware version is read from the printer only once per instance, and later
                // calls reuse it. The flags below are only ever set to true and never reset.
                if (mFirmware == null)
                {
                    mFirmware = GetValoreFirmware();
                }

                // Example: firmware 64.0 sets mMessaggiRT and both V2 flags (since 64.0 is at
                // least 55.0), and leaves every 66.4 feature off.
                if (mFirmware >= versione664)
                {
                    mGestisceVenditeZero = true;
                }

                if (mFirmware >= versione664)
                {
                    mGestisceResoPerReparto = true;
                }

                if (mFirmware >= versione640)
                {
                    mMessaggiRT = true;
                }

                if (mFirmware >= versione664)
                {
                    mGestisceParametroVenditeZero = true;
                }

                if (mFirmware >= versione664)
                {
                    mGestisceParametroResoPerReparto = true;
                }

                if (mFirmware >= versione664)
                {
                    mIsAbilitataRichiestaChiusurePendenti = true;
                }

                if (mFirmware >= versione550)
                {
                    mAnnulloDocumentoCommercialeV2 = true;
                    mResoDocumentoCommercialeV2 = true;
                }

                if (mFirmware >= versione664)
                {
                    mIsAbilitatoInvioChiusurePendenti = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Legge la versione firmware dalla stampante
        /// </summary>
        protected virtual System.Version GetValoreFirmware()
        {
            // 52.0 is below every threshold in ImpostaParametriFirmware, so a failed read turns
            // off all the version-dependent features.
            System.Version ver = new System.Version("52.0"); // Valore di default in caso di problemi di lettura

            string testoFirmware = (string)LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.VersioneFirmware);
            if (!string.IsNullOrEmpty(testoFirmware))
            {
                // Estraggo la Versione
                string versione = testoFirmware.Substring(testoFirmware.LastIndexOf("F"), testoFirmware.Length - testoFirmware.LastIndexOf("F")).Trim('F', ' ');

                if (!versione.Contains("."))
                {
                    versione = versione + ".0";
                }

                ver = new System.Version(versione);
            }

            return ver;
        }

        public override bool StampaPagamentoAnnulloResoRT(decimal totale, Enumerazioni.TipoPagamento tipo, string descrizione, decimal residuo)
        {
            return EseguiComando("5/1/0////");
        }

        /// <summary>
        /// Esegue il reso di uno scontrino.
        /// Il numero di chiusura, serialert e data sono campi obbligatori
        /// </summary>
        /// <param name="numChiusura">Numero di chiusura dello scontrino</param>
        /// <param name="serialeRT">Seriale rt dello scontrino</param>
        /// <param name="numScontrino">Numero dello scontrino da annullare</param>
        /// <param name="data">Data dello scontrino</param>
        /// <returns>Risultato dell'operazione</returns>
        public override bool ResoDocumentoCommerciale(int numChiusura, int numScontrino, DateTime data, string serialeRT)
        {
            bool risp = true;

            int sendTimeout = SendTimeout;
            int readTimeout = ReadTimeout;
            int readToCharTimeout = ReadToCharTimeout;

            SendTimeout = 60;
            ReadTimeout = 60;
            ReadToCharTimeout = 60;
            try
            {
                ImpostaParametriFirmware();

                string comando;

                // From firmware 55.0 the refund command also carries the RT serial as a fourth
                // field. Older firmware gets only date, closure and receipt number.
                if (mResoDocumentoCommercialeV2)
                {
                    comando = string.Format("-/{0}/{1}/{2}/{3}/",
                        data.ToString("ddMMyyyy"), numChiusura, numScontrino, serialeRT);
                }
                else
                {
                    comando = string.Format(
                        //Comando
                        "-/{0}/{1}/{2}/",
                        //Parametri
                        data.ToString("ddMMyyyy"), numChiusura, numScontrino);
                }

                risp = EseguiComando(comando);
                // The extra second of wait gives the printer time to finish the refund before the
                // caller continues.
                System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 1000);
            }
            finally
            {
                SendTimeout = sendTimeout;
                ReadTimeout = readTimeout;
                ReadToCharTimeout = readToCharTimeout;
            }

            return risp;
        }

        /// <summary>
        /// Imposta e restituisce la descrizione dell'errore in base ad 
        /// un codice restituito dalla stampante.
        /// Se il valore di ritorno è 0,indica che il metodo della classe base 
        /// può interagire ulteriormente impostando un descrizione diversa.
        /// Se il valore di ritorno è 2, significa che la descrizione è definitiva.
        /// </summary>
        /// <param name="codErrore">Codice dell'errore sotto forma di stringa
        /// </param>
        /// <param name="ritorno">E' un parametro di OUTPUT. <br></br>
        /// Se assume il valore 0, indica che il metodo della classe base può interagire 
        /// ulteriormente impostando un descrizione diversa<br></br>
        /// Se assume il valore 2, significa che la descrizione è definitiva
        /// </param>
        /// <returns>Descrizione dell'errore</returns>
        public override string GetErroreStampanteFromCodice(string codErrore, out int ritorno)
        {
            string descErrore = string.Empty;
            ritorno = 0;
            // The printer sends the code as hex text, so "56" is parsed as 86, and the case labels
            // are the decimal values.
            switch (int.Parse(codErrore, NumberStyles.AllowHexSpecifier))
            {
                case 86:
                    descErrore = GetRisorsa("AXNErrore86RT");
                    ritorno = 2;
                    break;
                case 87:
                    descErrore = GetRisorsa("AXNErrore87RT");
                    ritorno = 2;
                    break;
                case 88:
                    descErrore = GetRisorsa("AXNErrore88RT");
                    ritorno = 2;
                    break;
                case 89:
                    descErrore = GetRisorsa("AXNErrore89RT");
                    ritorno = 2;
                    break;
                case 91:
                    descErrore = GetRisorsa("AXNErrore91RT");
                    ritorno = 2;
                    break;
                case 84:
                case 108:
                    descErrore = GetRisorsa("AXNErrore108RT");
                    ritorno = 2;
                    break;
                case 85:
                case 109:
                    descErrore = GetRisorsa("AXNErrore109RT");
                    ritorno = 2;
                    break;
                case 110:
                    descErrore = GetRisorsa("AXNErrore110RT");
                    ritorno = 2;
                    break;
                case 90:
                case 111:
                    descErrore = GetRisorsa("AXNErrore111RT");
                    ritorno = 2;
                    break;
                case 115:
                    descErrore = GetRisorsa("AXNErrore115RT");
                    ritorno = 2;
                    break;
                case 116:
                    // Which text is shown for 116 and 117 depends on mMessaggiRT, which is set for
                    // firmware 64.0 and later.
                    if (mMessaggiRT)
                    {
                        descErrore = GetRisorsa("AXNErrore116RTfw68");
                    }
                    else
                    {
                        descErrore = GetRisorsa("AXNErrore116RT");
                    }
                    ritorno = 2;
                    break;
                case 117:
                    if (mMessaggiRT)
                    {
                        descErrore = GetRisorsa("AXNErrore117RTfw68");
                    }
                    else
                    {
                        descErrore = GetRisorsa("AXNErrore117RT");
                    }
                    ritorno = 2;
                    break;
                case 118:
                    descErrore = GetRisorsa("AXNErrore118RT");
                    ritorno = 2;
                    break;
                // Periodo di inattività
                case 120:
                    if (mControllaInattivita)
                    {
                        // RT in inattività
                        descErrore = GetRisorsa("AXNErrore120RT");
                        ritorno = 2;
                    }
                    else if (this.IsRegistratoreTelematico && this.CancellaPeriodoInattivo)
                    {
                        // se abilitato cancella lo stato di inattività del RT
                        EseguiComando(",/12/");
                        this.IsLanciaEccezioneInErrore = false;
                    }
                    break;
                case 122:
                    descErrore = GetRisorsa("AXNErrore122RT");
                    ritorno = 2;
                    break;
                case 123:
                    descErrore = GetRisorsa("AXNErrore123RT");
                    ritorno = 2;
                    break;
                case 124:
                    descErrore = GetRisorsa("AXNErrore124RT");
                    ritorno = 2;
                    break;
                case 125:
                    descErrore = GetRisorsa("AXNErrore125RT");
                    ritorno = 2;
                    break;
                case 126:
                    descErrore = GetRisorsa("AXNErrore126RT");
                    ritorno = 2;
                    break;
                // RT Non attivato
                case 127:
                    descErrore = GetRisorsa("AXNErrore127RT");
                    ritorno = 2;
                    break;
                // RT Dismesso
                case 128:
                    descErrore = GetRisorsa("AXNErrore128RT");
                    ritorno = 2;
                    break;
                default:
                    descErrore = string.Empty;
                    ritorno = 0;
                    break;
            }

            // A ritorno of 0 means none of the codes above applied, so the base class may supply
            // its own description. A ritorno of 2 means the description here is final.
            if (ritorno == 0) // Lascia libertà alla stmapante
            {
                return base.GetErroreStampanteFromCodice(codErrore, out ritorno);
            }
            else
            {
                return descErrore;
            }
        }

        #endregion

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) Stampa un pagamento
        /// su scontrino già aperto
        /// </summary>
        /// <param name="importo">L'importo del pagamento</param>
        /// <param name="tipo">Il tipo di pagamento</param>
        /// <param name="descrizione">Se tipo = Sospeso, può contenere la descrizione.
        /// Per qualsiasi altro tipo viene ignorato</param>
        /// <param name="residuo"></param>
        /// <returns>Se ha successo o meno</returns>
        public override bool StampaPagamento(decimal importo, Enumerazioni.TipoPagamento tipo, string descrizione,
            decimal residuo)
        {
            string sPagamento = GetFormatoImportoFiscale(importo);
            string sDescrPagamento = string.Empty;
            string sSottoIndice = string.Empty;

            if (tipo != Enumerazioni.TipoPagamento.Contanti)
            {
                sDescrPagamento = GetDescrizionePagamento(tipo);
            }

            if (string.IsNullOrEmpty(descrizione))
            {
                // The payment description field is always at least 16 characters. A custom
                // description is cut to exactly 16.
                sDescrPagamento = sDescrPagamento.PadRight(16, ' ');
            }
            else
            {
                sDescrPagamento = GetStringaFormattata(descrizione).PadRight(16, ' ').Substring(0, 16);
            }

            string sTipoPagamento;
            string sSottoIndicePagamento;

            // The sub-index out value is received but not used, and the command carries
            // sSottoIndice instead.
            GetIndicePagamento(tipo, out sTipoPagamento, out sSottoIndicePagamento);

            string comando = string.Format(
                //Comando
                "5/{0}/{1}/{2}//{3}/",
                //Parametri
                sTipoPagamento, sPagamento, sDescrPagamento, sSottoIndice
                );

            return EseguiComando(comando);
        }

        /// <summary>
        /// Effettua la chiusura giornaliera.
        /// </summary>
        /// <returns>Se ha successo o meno</returns>
        public override bool ChiusuraGiornaliera()
        {
            bool risp = true;

            int readTimeout = ReadTimeout;
            ReadTimeout = 60; // Impostato a 60 appena iniziata la function viene ripristinato il valore prima dell'uscita
            try
            {
                // The closure is sent, and then the code waits 3 seconds beyond the usual extra
                // delay.
                risp = EseguiComando("x/7///");
                System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 3000);

                // Per RT in telematico va in timeout
                if (this.IsRegistratoreTelematico)
                {
                    throw new TimeoutException();
                }
            }
            finally
            {
                ReadTimeout = readTimeout;
            }

            return risp;
        }

        /// <summary>
        /// Per stampante POS e compatibili (TILL-AXN) conclude la 
        /// stampa scontrino per emissione fattura su scontrino già aperto
        /// con chiusura correttamente gestita 
        /// (Annulli, chiusure e prlevati lasciati da parte).
        /// </summary>
        /// <param name="descrizione">Descrizione dell'ultima riga stampata 
        /// (normalmente non serve)</param>
        /// <param name="totale">Il totale fino al momento incluso stampato</param>
        /// <returns></returns>
        public override bool FineFattura(string descrizione, decimal totale)
        {
            System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 200);

            return true;
        }

        /// <summary>
        /// Stampa la riga relativa al codice della lotteria
        /// </summary>
        /// <param name="codiceLotteria">Il codice da stampare</param>
        /// <returns>Se ha avuto o meno successo</returns>
        public override bool StampaCodiceLotteria(string codiceLotteria)
        {
            // The lottery code is printed through the same command as the tax code or VAT number.
            return StampaCodFiscPIva(codiceLotteria);
        }

        /// <summary>
        /// Restituisce lo stato fiscale della stampante
        /// </summary>
        /// <param name="dizStato">Dizionerio generico di stato con i valori richiesti come chiavi</param>
        /// <returns>Se ha effettuato o meno l'operazione richiesta</returns>
        public override bool LeggiStatoFiscale(Dictionary<Enumerazioni.ValoreStampanteFiscale, object> dizStato)
        {
            bool risp = true;

            // Errors are collected without throwing while the status is read. The finally block
            // sets the flag back to the caller's earlier value.
            bool lanciaEccezioneInErrore = this.IsLanciaEccezioneInErrore;
            this.IsLanciaEccezioneInErrore = false;
            try
            {
                char[] risposta;
                object valore;
                decimal? totGiorno = null;
                decimal? totGrand = null;
                decimal? totAnnullo = null;
                decimal? totReso = null;
                int? numScontDoc = null;
                int? numScontNFisc = null;
                int? numAzzerParz = null;
                int? numChiusura = null;
                DateTime? dtUltChius = null;
                decimal? totFatture = null;

                risp = EseguiComando("X/", out risposta);
                if (risp)
                {
                    string[] valori = GetDati(risposta, false);

                    if (valori != null && valori.Length > 0)
                    {
                        int intAppoggio;
                        if (int.TryParse(valori[1], out intAppoggio))
                        {
                            numScontDoc = intAppoggio;
                        }

                        if (int.TryParse(valori[2], out intAppoggio))
                        {
                            numScontNFisc = intAppoggio;
                        }
                    }
                }

                risp = EseguiComando("i/", out risposta);
                if (risp)
                {
                    string[] valori = GetDati(risposta, false);

                    if (valori != null && valori.Length > 0)
                    {
                        DateTime dateAppoggio;
                        if (DateTime.TryParseExact(valori[0], "ddMMyy", CultureInfo.InvariantCulture,
                            DateTimeStyles.None, out dateAppoggio))
                        {
                            dtUltChius = dateAppoggio;
                        }

                        int intAppoggio;
                        if (int.TryParse(valori[2], out intAppoggio))
                        {
                            numAzzerParz = intAppoggio;
                            // The current closure number is the last completed one plus one. For
                            // example, if 41 closures are done, the current one is 42.
                            numChiusura = intAppoggio + 1;
                        }

                        decimal decAppoggio;
                        if (decimal.TryParse(valori[4], out decAppoggio))
                        {
                            // Amounts come in hundredths, so "123456" gives 1234.56.
                            totGrand = decAppoggio / 100;
                        }
                    }
                }

                risp = EseguiComando("0/", out risposta);
                if (risp)
                {
                    string[] valori = GetDati(risposta, false);

                    if (valori != null && valori.Length > 0)
                    {
                        decimal decAppoggio;

                        // Dots are removed before the value is scaled. For example, "12.34"
                        // becomes 1234 and then 12.34.
                        if (decimal.TryParse(valori[11].Replace(".", ""), out decAppoggio))
                        {
                            totGiorno = decAppoggio / 100;
                        }
                        if (decimal.TryParse(valori[12].Replace(".", ""), out decAppoggio))
                        {
                            totFatture = decAppoggio / 100;
                        }

                        // On a telematic register the void and refund totals are read from fields
                        // 18 and 15 instead of 8 and 9, and only when the reply is long enough to
                        // hold them.
                        if (!IsRegistratoreTelematico)
                        {
                            if (decimal.TryParse(valori[8].Replace(".", ""), out decAppoggio))
                            {
                                totAnnullo = decAppoggio / 100;
                            }

                            if (decimal.TryParse(valori[9].Replace(".", ""), out decAppoggio))
                            {
                                totReso = decAppoggio / 100;
                            }
                        }
                        else
                        {
                            // Nel registratore telematico i totali di annulli e resi sono in posizioni diverse
                            try
                            {
                                if (valori.Length >= 19 && decimal.TryParse(valori[18].Replace(".", ""), out decAppoggio))
                                {
                                    totAnnullo = decAppoggio / 100;
                                }

                                if (valori.Length >= 16 && decimal.TryParse(valori[15].Replace(".", ""), out decAppoggio))
                                {
                                    totReso = decAppoggio / 100;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Dictionary.Add throws on a key that already exists, so dizStato must not already
                // contain any of the keys filled here.
                if (totGiorno != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.TotaleGiorno, totGiorno.Value);
                }

                if (totGrand != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.GranTotale, totGrand.Value);
                }

                if (totAnnullo != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.TotaleAnnulli, totAnnullo.Value);
                }

                if (totReso != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.TotaleResi, totReso.Value);
                }

                if (numScontDoc != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.NumScontriniFiscali, numScontDoc.Value);
                }

                if (numScontNFisc != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.NumScontriniNonFiscali, numScontNFisc.Value);
                }

                if (numAzzerParz != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.NumAzzeramenti, numAzzerParz.Value);
                }

                if (numChiusura != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.NumeroChiusuraGiornalieraCorrente, numChiusura.Value);
                }

                if (dtUltChius != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.DataUltimaChiusura, dtUltChius.Value);
                }

                if (totFatture != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.TotaleGiornoFatture, totFatture.Value);
                }

                valore = LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.MatricolaFiscale);
                if (valore != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.MatricolaFiscale, valore);
                }

                valore = LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale.StatoMemoriaFiscale);
                if (valore != null)
                {
                    dizStato.Add(Enumerazioni.ValoreStampanteFiscale.StatoMemoriaFiscale, valore);
                }

                risp = EseguiComando("v/", out risposta);

                if (risp)
                {
                    string[] valori = GetDati(risposta, false);

                    if (valori != null && valori.Length > 0 && !string.IsNullOrEmpty(valori[0]))
                    {
                        dizStato.Add(Enumerazioni.ValoreStampanteFiscale.VersioneFirmware, valori[0]);
                    }
                }
            }
            finally
            {
                this.IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return risp;
        }

        /// <summary>
        /// Restituisce lo stato del registratore telematico
        /// </summary>
        /// <param name="dizStatoRT">Dizionerio generico di stato con i valori richiesti come chiavi</param>
        /// <returns>Se ha effettuato o meno l'operazione richiesta</returns>
        public override bool LeggiStatoRT(Dictionary<Enumerazioni.ValoreRT, object> dizStatoRT)
        {
            bool risp = true;

            bool lanciaEccezioneInErrore = this.IsLanciaEccezioneInErrore;
            this.IsLanciaEccezioneInErrore = false;
            try
            {
                char[] risposta;

                risp = EseguiComando(",/10/", out risposta);

                if (risp)
                {
                    bool? isRT = null;
                    Enumerazioni.StatoRT? statoRT = null;

                    string[] valori = GetDati(risposta, false);

                    if (valori != null && valori.Length > 0)
                    {
                        string valoreRiletto = valori[0];

                        // "0" means activated but not yet a telematic register, so isRT is false.
                        // The other known states all count as RT, and an unknown value adds
                        // neither entry.
                        switch (valoreRiletto)
                        {
                            case "0":
                                statoRT = Enumerazioni.StatoRT.Attivato;
                                isRT = false;
                                break;
                            case "1":
                                statoRT = Enumerazioni.StatoRT.InServizio;
                                isRT = true;
                                break;
                            case "2":
                                statoRT = Enumerazioni.StatoRT.Disattivato;
                                isRT = true;
                                break;
                            case "3":
                                statoRT = Enumerazioni.StatoRT.Dismesso;
                                isRT = true;
                                break;
                            default:
                                break;
                        }

                        if (isRT != null)
                        {
                            dizStatoRT.Add(Enumerazioni.ValoreRT.IsRT, isRT.Value);
                        }

                        if (statoRT != null)
                        {
                            dizStatoRT.Add(Enumerazioni.ValoreRT.StatoRT, statoRT.Value);
                        }

                        DateTime dataAppoggio;
                        if (!string.IsNullOrEmpty(valori[1]) && DateTime.TryParseExact(valori[1], "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dataAppoggio))
                        {
                            dizStatoRT.Add(Enumerazioni.ValoreRT.DataInizioRT, dataAppoggio);
                        }

                        StatoRegistratoreTelematico stato = GetStatoRiepilogativoRT();

                        if (stato.StatoRiepilogativo != Enumerazioni.StatoRiepilogativoRT.NonDisponibile)
                        {
                            dizStatoRT.Add(Enumerazioni.ValoreRT.NumeroFilePendenti, stato.NumeroFilePendenti);
                            if (stato.DataPrimoFilePendente.HasValue)
                            {
                                dizStatoRT.Add(Enumerazioni.ValoreRT.DataPrimoFilePendente, stato.DataPrimoFilePendente.Value);
                            }
                        }
                    }
                }
            }
            finally
            {
                this.IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return risp;
        }

        /// <summary>
        /// Legge tutti i dati comuni per un emulatore fiscale, se logico.
        /// Fiscale e RT
        /// </summary>
        /// <param name="dizStato">Dizionerio generico di stato con i valori richiesti come chiavi</param>
        /// <param name="dizStatoRT">Dizionerio generico di stato con i valori richiesti come chiavi</param>
        /// <returns>Se ha effettuato o meno l'operazione richiesta</returns>
        public override bool LeggiStato(Dictionary<Enumerazioni.ValoreStampanteFiscale, object> dizStato, Dictionary<Enumerazioni.ValoreRT, object> dizStatoRT)
        {
            // The RT status is read only on telematic registers. The returned result is the fiscal
            // read only, and any result from the RT read is discarded.
            if (this.IsRegistratoreTelematico)
            {
                this.LeggiStatoRT(dizStatoRT);
            }

            return this.LeggiStatoFiscale(dizStato);
        }

        #region Metodi

        /// <summary>
        /// Restituisce il valore specifico richiesto
        /// </summary>
        /// <param name="valore">Il valore fiscale desiderato</param>
        public override object LeggiValoreStatoFiscale(Enumerazioni.ValoreStampanteFiscale valore)
        {
            object valoreRitorno = null;

            char[] risposta;

            // The caller's exception setting is saved and restored in the finally block, so a read
            // here never changes that setting.
            bool lanciaEccezioneInErrore = this.IsLanciaEccezioneInErrore;
            this.IsLanciaEccezioneInErrore = false;

            try
            {
                switch (valore)
                {
                    case Enumerazioni.ValoreStampanteFiscale.TotaleGiorno:
                        if (EseguiComando("0/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            decimal decAppoggio;

                            if (valori != null && valori.Length > 0 && decimal.TryParse(valori[11].Replace(".", ""), out decAppoggio))
                            {
                                valoreRitorno = decAppoggio / 100;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.TotaleAnnulli:
                        if (EseguiComando("0/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            decimal decAppoggio;

                            if (valori != null && valori.Length > 0 && decimal.TryParse(valori[8].Replace(".", ""), out decAppoggio))
                            {
                                valoreRitorno = decAppoggio / 100;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.TotaleGiornoFatture:
                        if (EseguiComando("0/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            decimal decAppoggio;

                            if (valori != null && valori.Length > 0 && decimal.TryParse(valori[12].Replace(".", ""), out decAppoggio))
                            {
                                valoreRitorno = decAppoggio / 100;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.GranTotale:
                        if (EseguiComando("i/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            decimal decAppoggio;

                            if (valori != null && valori.Length > 4 && decimal.TryParse(valori[4], out decAppoggio))
                            {
                                valoreRitorno = decAppoggio / 100;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.NumScontriniFiscali:
                        if (EseguiComando("X/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            int intAppoggio;

                            if (valori != null && valori.Length > 0 && int.TryParse(valori[1], out intAppoggio))
                            {
                                valoreRitorno = intAppoggio;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.NumScontriniNonFiscali:
                        if (EseguiComando("X/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            int intAppoggio;

                            if (valori != null && valori.Length > 0 && int.TryParse(valori[2], out intAppoggio))
                            {
                                valoreRitorno = intAppoggio;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.NumAzzeramenti:
                        valoreRitorno = this.GetNumeroUltimaChiusura();
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.NumeroChiusuraGiornalieraCorrente:
                        valoreRitorno = this.GetNumeroChiusuraCorrente();
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.DataUltimaChiusura:
                        if (EseguiComando("i/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            DateTime result;

                            if (valori != null && valori.Length > 0 && DateTime.TryParseExact(valori[0], "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                            {
                                valoreRitorno = result;
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.VersioneFirmware:
                        if (EseguiComando("v/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);

                            if (valori != null && valori.Length > 0 && !string.IsNullOrEmpty(valori[0]))
                            {
                                valoreRitorno = valori[0];
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.MatricolaFiscale:
                        if (EseguiComando("a/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            if (valori != null && valori.Length > 0)
                            {
                                // The serial number is built from the first two characters of
                                // field 0, then "M", then field 2, then the rest of field 0. For
                                // example, fields "AB123" and "99" give "ABM99123".
                                string uno = valori[0].Substring(0, 2);
                                string in1 = "M";
                                string due = valori[2];
                                string in2 = valori[0].Remove(0, 2);

                                valoreRitorno = string.Format("{0}{1}{2}{3}", uno, in1, due, in2);
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.StatoMemoriaFiscale:
                        if (EseguiComando(",/7/", out risposta))
                        {

                            string[] valori = GetDati(risposta, false);
                            if (valori != null && valori.Length > 0)
                            {
                                // Only the value "2" in field 4 means the fiscal memory is full.
                                // Any other value is reported as OK.
                                if (valori[4] == "2")
                                {
                                    valoreRitorno = Enumerazioni.StatoMemoriaFiscale.Pieno;
                                }
                                else
                                {
                                    valoreRitorno = Enumerazioni.StatoMemoriaFiscale.OK;
                                }
                            }
                        }
                        break;
                    case Enumerazioni.ValoreStampanteFiscale.TotaleResi:
                        if (EseguiComando("0/", out risposta))
                        {
                            string[] valori = GetDati(risposta, false);
                            decimal decAppoggio;

                            if (valori != null && valori.Length > 0 && decimal.TryParse(valori[9].Replace(".", ""), out decAppoggio))
                            {
                                valoreRitorno = decAppoggio / 100;
                            }
                        }
                        break;
                }
            }
            finally
            {
                this.IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return valoreRitorno;
        }

        /// <summary>
        /// Ritorna lo stato del registratore telematico
        /// </summary>
        /// <returns>Stato del RT</returns>
        public override StatoRegistratoreTelematico GetStatoRiepilogativoRT()
        {
            StatoRegistratoreTelematico statoRegistratore = new StatoRegistratoreTelematico();
            Enumerazioni.StatoRiepilogativoRT statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.NonDisponibile;
            string messaggio = string.Empty;

            ImpostaParametriFirmware();

            char[] risposta;

            if (EseguiComando(",/10/", out risposta)) // Stato RT
            {
                string[] valori = GetDati(risposta, false);

                // Only state "1" gets a summary. For any other state, or an unreadable reply,
                // StatoRiepilogativo stays NonDisponibile and LeggiStatoRT then adds no
                // pending-file values.
                if (valori != null && valori.Length > 0 && valori[0] == "1") // Attivo
                {
                    if (mIsAbilitataRichiestaChiusurePendenti)
                    {
                        // The second field of this reply holds the count of files still waiting.
                        // Zero gives OK, and a non-numeric field leaves the state NonDisponibile
                        // with only a message set.
                        if (EseguiComando(",/13/1/12/", out risposta)) // Legge lo stato dei file da 1 a 12
                        {
                            // Verifico se ci sono file pendenti
                            int numFile;
                            if (int.TryParse(GetDati(risposta, false)[1], out numFile))
                            {
                                statoRegistratore.NumeroFilePendenti = numFile;

                                if (numFile > 0)
                                {
                                    messaggio = string.Format("{0} files delle chiusure sono in attesa di essere inviati", numFile);
                                    statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.Warning;
                                }
                                else
                                {
                                    statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.OK;
                                }
                            }
                            else
                            {
                                messaggio = "Non è possibile leggere lo stato di una o più chiusure";
                            }
                        }
                        else
                        {
                            messaggio = "Non è possibile leggere lo stato delle chiusure";
                            statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.Warning;
                        }
                    }
                    else
                    {
                        // leggo 12 gg indietro
                        DateTime daData = DateTime.Now.Subtract(new TimeSpan(12, 0, 0, 0));

                        //riempio la lista e leggo gli stati
                        List<ChiusuraTelematicaDTO> listaStato = LeggiStatoChiusureTelematiche(daData, 12);

                        List<ChiusuraTelematicaDTO> listaErrori = listaStato.FindAll(x => x.Stato == Enumerazioni.StatoChiusuraTelematica.Attesa);
                        if (listaErrori.Count > 0)
                        {
                            //Se ci sono delle chiusure pendenti da più di 8 gg segnalo
                            if (listaStato.FindAll(x => x.Stato == Enumerazioni.StatoChiusuraTelematica.Attesa && (DateTime.Now.Date - x.Data.Date).TotalDays >= 8).Count > 0)
                            {
                                messaggio = string.Format("{0} files delle chiusure sono in attesa di essere inviati da più di 8 giorni", listaErrori.Count);
                                statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.Errore;
                            }
                            else
                            {
                                messaggio = string.Format("{0} files delle chiusure sono in attesa di essere inviati", listaErrori.Count);
                                statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.Warning;
                            }

                            // The oldest closure still waiting is the one reported as
                            // DataPrimoFilePendente.
                            ChiusuraTelematicaDTO primaInAttesa = (listaErrori.OrderBy(x => x.Data)).FirstOrDefault();
                            if (primaInAttesa != null)
                            {
                                statoRegistratore.DataPrimoFilePendente = primaInAttesa.Data;
                            }

                            statoRegistratore.NumeroFilePendenti = listaErrori.Count;
                        }
                        else if (listaStato.FindAll(x => x.Stato == Enumerazioni.StatoChiusuraTelematica.NonDisponibile).Count > 0)
                        {
                            messaggio = "Non è possibile leggere lo stato di una o più chiusure";
                            statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.Warning;
                        }
                        else
                        {
                            statoRiepilogativo = Enumerazioni.StatoRiepilogativoRT.OK;
                        }
                    }
                }

                statoRegistratore.Messaggio = messaggio;
            }

            statoRegistratore.StatoRiepilogativo = statoRiepilogativo;

            return statoRegistratore;
        }

        /// <summary>
        /// Ritorna la lista degli stati delle chiusure telematiche non inviate
        /// </summary>
        /// <param name="daData">data da cui si vogliono gli stati</param>
        /// <param name="maxChiusure">Numero massimo di chiusure da leggere</param>
        /// <returns>Lista degli stati delle chiusure telematiche non inviate, vuota se non ce ne sono</returns>
        public override List<ChiusuraTelematicaDTO> LeggiStatoChiusureTelematiche(DateTime daData, int maxChiusure)
        {
            List<ChiusuraTelematicaDTO> listaChiusure = new List<ChiusuraTelematicaDTO>();

            bool lanciaEccezioneInErrore = IsLanciaEccezioneInErrore;
            IsLanciaEccezioneInErrore = false;
            try
            {
                DateTime giorno = daData;
                DateTime oggi = DateTime.Now.Date;
                bool prosegui = true;

                do
                {
                    string comando = string.Empty;
                    char[] risposta;
                    //DGFE: una chiusura telematica
                    comando = string.Format("k/{0}/{1}/3/", oggi.ToString("ddMMyy"), oggi.ToString("ddMMyy"));

                    if (EseguiComando(comando, out risposta))
                    {
                        ChiusuraTelematicaDTO chDTO = GetChiusuraDTOFromRisposta(risposta);
                        if (chDTO != null)
                        {
                            listaChiusure.Add(chDTO);
                        }
                    }
                    else
                    {
                        //Analizzo la risposta per verificare se è un comando che si aspetta
                        string testoRisposta = new string(risposta);
                        string[] rispostaArray = testoRisposta.Replace('\x02', ' ').Split(new Char[] { '/' });
                        if (rispostaArray[0].Trim() == "52")
                        {
                            ChiusuraTelematicaDTO chDTO = GetChiusuraDTOFromRisposta(risposta);
                            if (chDTO != null)
                            {
                                listaChiusure.Add(chDTO);
                            }

                            bool readMore = true;
                            do
                            {
                                //ulteriori chiusure dello stesso giorno
                                if (EseguiComando("*/", out risposta))
                                {
                                    string[] rispR = GetDati(risposta, false);
                                    if (rispR != null && rispR.Length > 0)
                                    {
                                        chDTO = GetChiusuraDTOFromRisposta(risposta);
                                        if (chDTO != null)
                                        {
                                            listaChiusure.Add(chDTO);
                                        }
                                        else
                                        {
                                            readMore = false;
                                        }
                                    }
                                }
                                else
                                {
                                    readMore = false;
                                }
                            } while (readMore);
                        }
                    }
                    //retrocedo di un giorno
                    oggi = oggi.Subtract(new TimeSpan(1, 0, 0, 0));
                    //test di uscita
                    if (oggi.Date < giorno.Date)
                    {
                        prosegui = false;
                    }
                    //timeout di pausa
                    Thread.Sleep(DelayAggiuntivoComandi + 60);
                    //conto stop
                    if (maxChiusure > 0 && listaChiusure.Count >= maxChiusure)
                    {
                        prosegui = false;
                    }
                } while (prosegui);
            }
            finally
            {
                IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return listaChiusure;
        }

        /// <summary>
        /// Builds one closure record from a reply that has at least four fields: number, date
        /// (ddMMyy), status code and transmission date. It returns null for shorter replies, and
        /// callers use that null to stop reading. An unknown status code leaves NonDisponibile, and
        /// unparseable number or date fields keep their defaults.
        /// </summary>
        private ChiusuraTelematicaDTO GetChiusuraDTOFromRisposta(char[] risposta)
        {
            ChiusuraTelematicaDTO retValue = null;

            string[] valori = GetDati(risposta, false);
            if (valori != null && valori.Length > 3)
            {
                retValue = new ChiusuraTelematicaDTO();
                int num;
                DateTime data;

                if (int.TryParse(valori[0], out num))
                {
                    retValue.Numero = num;
                }
                if (DateTime.TryParseExact(valori[1], "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                {
                    retValue.Data = data;
                }

                retValue.Stato = Enumerazioni.StatoChiusuraTelematica.NonDisponibile;
                switch (valori[2])
                {
                    case "0":
                        retValue.Stato = Enumerazioni.StatoChiusuraTelematica.Inviata;
                        break;
                    case "1":
                        retValue.Stato = Enumerazioni.StatoChiusuraTelematica.Attesa;
                        break;
                    case "3":
                        retValue.Stato = Enumerazioni.StatoChiusuraTelematica.Esportata;
                        break;
                    default:
                        break;
                }

                if (DateTime.TryParseExact(valori[3], "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                {
                    retValue.DataTrasmissione = data;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Ritorna l'XML delle chiusure richieste
        /// </summary>
        /// <param name="daData">data da cui si vogliono le chiusure</param>
        /// <param name="aData">data a cui si vogliono le chiusure</param>
        /// <returns>La stringa contenente l'XML</returns>
        public string LeggiDGFE(DateTime daData, DateTime aData)
        {
            System.Text.StringBuilder res = new System.Text.StringBuilder();

            bool lanciaEccezioneInErrore = IsLanciaEccezioneInErrore;
            IsLanciaEccezioneInErrore = false;
            try
            {
                char[] risposta;

                string comando = string.Format("`/{0}/{1}/", daData.ToString("ddMMyy"), aData.ToString("ddMMyy"));
                if (EseguiComando(comando, out risposta))
                {
                    bool readMore = true;
                    do
                    {
                        if (EseguiComando("*/", out risposta))
                        {
                            string testoRisposta = new string(risposta);
                            string[] rispostaArray = testoRisposta.Replace('\x02', ' ').Split(new Char[] { '/' });
                            // A reply with code 52 marks the end of the data. Every other reply
                            // has its fields appended one per line.
                            if (rispostaArray[0].Trim() == "52") // Fine dei dati
                            {
                                readMore = false;
                            }
                            else
                            {
                                string[] rispR = GetDati(risposta, false);
                                res.AppendLine(string.Join("\r\n", rispR));
                            }
                        }
                        else
                        {
                            readMore = false;
                        }
                    } while (readMore);
                }
            }
            finally
            {
                IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return res.ToString();
        }

        /// <summary>
        /// Legge le aliquote
        /// </summary>
        /// <returns>La lista delle aliquote</returns>	
        public override System.Collections.Generic.List<IvaDTO> LeggiAliquote()
        {
            System.Collections.Generic.List<IvaDTO> res = new System.Collections.Generic.List<IvaDTO>();

            char[] risposta;
            if (EseguiComando("e/", out risposta))
            {
                string[] valori = GetDati(risposta, false);

                if (valori != null && valori.Length > 0)
                {
                    // Exactly five rates are read. They come in hundredths, so "2200" gives 22.00,
                    // and a field that does not parse is skipped, which leaves a gap in the
                    // numbering.
                    for (int i = 0; i < 5; i++)
                    {
                        decimal decAppoggio;
                        if (decimal.TryParse(valori[i].Replace(".", ""), out decAppoggio))
                        {
                            res.Add(new IvaDTO
                            {
                                Numero = i + 1,
                                Percentuale = decAppoggio / 100
                            });
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Scrive le aliquote
        /// </summary>
        /// <param name="lista">La lista delle aliquote</param>
        public override void ScriviAliquote(System.Collections.Generic.List<IvaDTO> lista)
        {
            bool daAggiornare = false;
            char[] risposta;
            if (EseguiComando("e/", out risposta))
            {
                string[] valori = GetDati(risposta, false);
                string comando = "b/";
                for (int i = 0; i < 5; i++)
                {
                    decimal percentuale = 0;
                    // Positions missing from the list are written as 0.00, so the command always
                    // carries five rates.
                    if (lista.Count > i) percentuale = lista[i].Percentuale;

                    string strPercentuale = percentuale.ToString("#0.00").Replace(',', '.');
                    comando = comando + strPercentuale + "/";
                    // The new rate is compared as text against the printer's reply, such as
                    // "22.00". The write is sent only when at least one rate differs.
                    if (!string.Equals(valori[i], strPercentuale)) daAggiornare = true;
                }

                if (daAggiornare)
                {
                    EseguiComando(comando, out risposta);
                }
            }
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Legge i reparti
        /// </summary>
        /// <param name="num">Il numero massimo di reparti da leggere</param>
        /// <returns>La lista dei reparti</returns>
        public override System.Collections.Generic.List<RepartoDTO> LeggiReparti(int num = 0)
        {
            bool lanciaEccezioneInErrore = this.IsLanciaEccezioneInErrore;
            this.IsLanciaEccezioneInErrore = false;

            System.Collections.Generic.List<RepartoDTO> res = new System.Collections.Generic.List<RepartoDTO>();
            try
            {
                int maxReparti = 30;
                // A num of 0, or one of 30 or more, reads all 30 departments. For example, num 5
                // reads departments 1 to 5.
                if (num > 0 && num < 30)
                {
                    maxReparti = num;
                }

                for (int i = 1; i <= maxReparti; i++)
                {
                    string comando = string.Format("d/{0}/", i);
                    char[] risposta;
                    // A department whose read fails is skipped, so the result can have gaps in
                    // Numero.
                    if (EseguiComando(comando, out risposta, false))
                    {

                        string[] valori = GetDati(risposta, false);

                        if (valori != null && valori.Length > 0)
                        {
                            RepartoDTO rep = new RepartoDTO();
                            rep.Numero = i;
                            rep.Descrizione = valori[0];

                            int iva;
                            if (int.TryParse(valori[1], out iva))
                            {
                                rep.NumeroIva = iva;
                            }
                            else
                            {
                                rep.NumeroIva = -1;
                            }

                            rep.Valori.Add("natura", valori[11]);

                            res.Add(rep);
                            System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 50);
                        }
                    }
                }
            }
            finally
            {
                this.IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return res;
        }

        /// <summary>
        /// Scrive i reparti
        /// </summary>
        /// <param name="lista">La lista dei reparti</param>
        public override void ScriviReparti(System.Collections.Generic.List<RepartoDTO> lista)
        {
            foreach (RepartoDTO rep in lista)
            {
                string descrizione = GetStringaFormattata(rep.Descrizione);
                // The description is padded or cut to exactly the sale-line width.
                descrizione = descrizione.PadRight(NumeroColonneDescrizioneVendita).Substring(0, NumeroColonneDescrizioneVendita);

                string natura = string.Empty;
                if (rep.Valori.ContainsKey("natura") && !string.IsNullOrEmpty((string)rep.Valori["natura"]))
                {
                    // The first character of the nature code is dropped before sending. For
                    // example, "N2" becomes "2".
                    natura = ((string)rep.Valori["natura"]).Remove(0, 1);
                }

                // A nature of "7" is sent as an empty field.
                if(natura.Equals("7"))
                {
                    natura = string.Empty; // non ha codice natura
                }

                string comando = string.Format("D/{0}/{1}/{2}//////{3}/", rep.Numero, descrizione, rep.NumeroIva, natura);
                char[] risposta;
                EseguiComando(comando, out risposta, false);
                System.Threading.Thread.Sleep(DelayAggiuntivoComandi + 50);
            }

            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Controlla se il registratore è nel periodo di inattività
        /// </summary>
        /// <returns>Se il registratore è in periodo di inattività o meno</returns>
        public override bool IsPeriodoInattivoRT()
        {
            bool risp = false;
            bool lanciaEccezioneInErrore = this.IsLanciaEccezioneInErrore;
            this.IsLanciaEccezioneInErrore = false;
            
            try
            {
                char[] risposta;
                if (EseguiComando("?/", out risposta, true))
                {
                    string[] valori = GetDati(risposta, true);
                    // The second field holds a hex code, and 120 in decimal is the inactivity
                    // state. That state is checked only when the first field is not "00".
                    if (valori[0] != "00" && int.Parse(valori[1], NumberStyles.AllowHexSpecifier) == 120) // Periodo di inattività
                    {
                        risp = true;
                    }
                }
            }
            finally
            {
                this.IsLanciaEccezioneInErrore = lanciaEccezioneInErrore;
            }

            return risp;
        }

        /// <summary>
        /// Restitusice l'indice dato il tipo pagamento della posizione scontrino
        /// </summary>
        /// <param name="tipoPagamento">Il tipo di pagamento</param>
        /// <param name="indice">Il segmento di indice</param>
        /// <param name="sottoindice">Un subscript di qualche tipo, dipende dall'emulatore</param>
        public override void GetIndicePagamento(Enumerazioni.TipoPagamento tipoPagamento, out string indice, out string sottoindice)
        {
            sottoindice = string.Empty;

            switch (tipoPagamento)
            {
                case Enumerazioni.TipoPagamento.Assegno:
                    indice = "6";
                    break;
                case Enumerazioni.TipoPagamento.BuonoPasto:
                    indice = "3";
                    break;
                case Enumerazioni.TipoPagamento.CartaDiCredito:
                    indice = "5";
                    break;
                case Enumerazioni.TipoPagamento.Bancomat:
                    indice = "4";
                    break;
                case Enumerazioni.TipoPagamento.Sospeso:
                    indice = "2";
                    break;
                case Enumerazioni.TipoPagamento.Contanti:
                default:
                    indice = "1";
                    break;
            }
        }

        public override bool IsGestisceComandoInvioXmlChiusure
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Esegue il comando per l'invio di chiusure pendenti
        /// </summary>
        /// <returns>se l'esecuzione ha avuto successo</returns>
        public override bool InviaChiusurePendenti()
        {
            bool retValue = true;

            ImpostaParametriFirmware();
            
            if (mIsAbilitatoInvioChiusurePendenti)
            {
                retValue = EseguiComando(",/13/");
            }
            else
            {
                // Firmware older than 66.4 has no command to send pending closures, so this throws
                // instead of returning false.
                throw new Exception(GetRisorsa("FunzioneNonImplementataFrw"));
            }

            return retValue;
        }

        /// <summary>
        /// Inizializza i parametri della stampante.
        /// </summary>
        /// <param name="parametri">Lista di oggetti nell'ordine di IsGestisceRigheVenditaZero e IsGestisceStorniPerReparto</param>
        /// <returns>Lo stato dei parametri dopo il metodo</returns>
        public override object[] InizializzaParametri(object[] parametri)
        {
            object[] retValue = new object[2];

            ImpostaParametriFirmware();

            // Caso IsGestisceRigheVenditaZero
            bool isGestisceRigheVenditaZero = (bool)parametri[0];
            bool isGestisceStorniPerReparto = (bool)parametri[1];

            if (mGestisceParametroVenditeZero)
            {
                // The UDP form of this command has one less trailing separator than the TCP and
                // serial form. The two variants have to stay paired as they are.
                if (mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetUDP)
                {
                    if (isGestisceRigheVenditaZero)
                    {
                        EseguiComando("\\/14/1////////////");
                    }
                    else
                    {
                        EseguiComando("\\/14/0////////////");
                    }
                }
                else
                {
                    if (isGestisceRigheVenditaZero)
                    {
                        EseguiComando("\\/14/1/////////////");
                    }
                    else
                    {
                        EseguiComando("\\/14/0/////////////");
                    }
                }

                // The value is read back from the printer, so the result reflects what the device
                // holds rather than what was requested: the cached value is dropped first.
                mIsGestisceRigheVenditaZero = null;
                retValue[0] = IsGestisceRigheVenditaZero;
            }
            else
            {
                retValue[0] = false;
            }

            // Caso IsGestisceStorniPerReparto
            if (mGestisceParametroResoPerReparto)
            {
                if (mInterfaccia == GestoreStampantiPOS.TipoInterfaccia.EthernetUDP)
                {
                    if (isGestisceStorniPerReparto)
                    {
                        EseguiComando("\\/15////////////010000000/");
                    }
                    else
                    {
                        EseguiComando("\\/15////////////000000000/");
                    }
                }
                else
                {
                    if (isGestisceStorniPerReparto)
                    {
                        EseguiComando("\\/15////////////010000000//");
                    }
                    else
                    {
                        EseguiComando("\\/15////////////000000000//");
                    }
                }

                retValue[1] = IsGestisceStorniPerReparto;
            }
            else
            {
                // Firmware older than 66.4 cannot set this parameter, so false is reported without
                // sending anything.
                retValue[1] = false;
            }

            return retValue;
        }

        #endregion
    }
}
