namespace frwStampe
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Stampante fiscale Axon.
    /// </summary>
    public class StampanteAxon : frwStampe.RegCassaMicrelec
    {
        /// <summary>
        /// The paper width chosen here sets how many characters a sale description may use.
        /// </summary>
        public enum TipoCarta : int
        {
            Tipo57mm,
            Tipo80mm
        }

        #region Costanti e Variabili

        /// <summary>
        /// Numero di colonne della descrizione sulle stampanti della Axon.
        /// </summary>
        private int mNumeroColonne = 48;

        /// <summary>
        /// Numero massimo di colonne che può contenere l'output su carta fiscale, in fase di stampa della vendita.
        /// Secondo la documentazione massimo 20.
        /// </summary>
        private int mNumMaxCaratteriVendita = 30;     
		
        #endregion

        #region Proprietà

        public override int NumeroColonneDescrizioneVendita
        {
            get
            {
                // This stays 30 (the 80 mm value) until SetTipoCarta is called.
                return mNumMaxCaratteriVendita;
            }
        }

        /// <summary>
        /// Imposta il tipo di carta
        /// </summary>
        /// <param name="tipo">Tipo di carta</param>
        public void SetTipoCarta(TipoCarta tipo)
        {
            // Any value other than 80 mm, including unknown ones, gets the 57 mm limit of 20
            // characters.
            switch (tipo)
            {
                default:
                case TipoCarta.Tipo57mm:
                    mNumMaxCaratteriVendita = 20;
                    break;
                case TipoCarta.Tipo80mm:
                    mNumMaxCaratteriVendita = 30;
                    break;
            }
        }

        protected override bool InviaAliquota
        {
            get
            {
                // Because this is false, Reso leaves the VAT rate field empty in the command.
                return false;
            }
        }

        #endregion Proprietà

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="nome">nome della stampante</param>
        public StampanteAxon(string nome, frwStampe.StampanteDriverBase.EnumLingua lingua)
            : base(nome, lingua)
        {
            // Devo abilitare anche il carattere % per stampare la percentuale di sconto, e quindi lo aggiungo nella lista dei caratteri ammessi.
            if (!ListCharAmmessi.Contains('%'))
            {
                // The check keeps a single '%' entry even when the base class or another instance
                // has already added it.
                ListCharAmmessi.Add('%');
            }
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="nome">nome della stampante</param>
        public StampanteAxon(string nome, frwStampe.StampanteDriverBase.EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia) : base(nome, lingua, tipoInterfaccia)
        {
            // Devo abilitare anche il carattere % per stampare la percentuale di sconto, e quindi lo aggiungo nella lista dei caratteri ammessi.
            if (!ListCharAmmessi.Contains('%'))
            {
                // Same guard as the other constructor, so both creation paths allow '%'.
                ListCharAmmessi.Add('%');
            }
        }

        #region Metodi

        /// <summary>
        /// Stampa l'intestazione di un documento non fiscale
        /// </summary>
        /// <returns></returns>
        public override bool InizioStampaNonFiscale(bool stampaIntestazione)
        {
            // When the header is requested, ris is true only when all three commands (logo, shop
            // header, card header) succeed.
            bool ris = true;
            if (stampaIntestazione)
            {
                // Determino il punto di partenza della stampa del documento non fiscale
                // Stampa logo
                ris = this.EseguiComando("7/1/1/ /");
                // Stampo intestazione negoziante
                ris &= this.EseguiComando("7/1/20//");
                // Stampo intestazione carta
                ris &= this.EseguiComando("7/1/11//");
            }
            else
            {
                // Without a header, the standard opening of the base driver is used.
                ris = base.InizioStampaNonFiscale(stampaIntestazione);
            }

            return ris;
        }

        /// <summary>
        /// Stampa l'intestazione per la stampa di una fattura
        /// </summary>
        /// <param name="numero">Progressivo di Fattura</param>
        /// <param name="totale">Totale</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        public override bool InizioFattura(string numero, decimal totale)
        {
            // numero and totale are not sent; the printer uses its own invoice counter, which
            // ResetNumerazioneFatture sets.
            return this.EseguiComando("3/F/OPEN//1/1/1//");
        }

        /// <summary>
        /// Definisce il progressivo di fattura iniziale oppure resetta la numerazione tramite il comando venendo ad utilizzarne uno interno dalla stampante
        /// </summary>
        /// <param name="numPartenza">Numero di Fattura da inizializzare</param>
        /// <returns></returns>
        public bool ResetNumerazioneFatture(string numPartenza)
        {
            string strComando = null;
            // A given starting number is inserted as is, with no padding. Empty or null sends "I/
            // 000000/1/" instead.
            if (!string.IsNullOrEmpty(numPartenza))
            {
                // The trailing "/1/" makes this a numbering command. StampaCodFiscPIva uses the
                // same "I/" command with "/0/".
                strComando = string.Format("I/{0}/1/", numPartenza);
            }
            else
            {
                strComando = "I/   000000/1/";
            }

            return this.EseguiComando(strComando);
        }

        /// <summary>
        /// Metodo per iserire i dati del cliente corrente nella fattura
        /// </summary>
        /// <param name="righeCliente">Stringa da visualizzare che può andare in più righe</param>
        /// <param name="clienteCodiceFiscale">Codice fiscale del cliente corrente</param>
        /// <param name="clientePartitaIva">Partita Iva del cliente corrente</param>
        /// <returns></returns>
        public override bool StampaDatiClienteFattura(string [] righeCliente, string clienteCodiceFiscale, string clientePartitaIva)
        {
            bool ri = true;
            string comandoDatiCliente = null;
            // righeCliente must not be null; the List constructor throws ArgumentNullException.
            List<string> righeClienteList = new List<string>(righeCliente);
            if(!string.IsNullOrEmpty(clientePartitaIva))
            {
                // P.IVA is inserted at the top first, then C.F. is inserted above it, so C.F. ends
                // up on the first line and P.IVA on the second.
                righeClienteList.Insert(0, "P.IVA " + clientePartitaIva);
            }
            if (!string.IsNullOrEmpty(clienteCodiceFiscale))
            {
                righeClienteList.Insert(0, "C.F. " + clienteCodiceFiscale);
            }

            righeCliente = righeClienteList.ToArray();
            // With no lines and no tax codes, nothing is sent and the call reports success.
            if (righeCliente.Length > 0)
            {
                comandoDatiCliente = "J/";
                // The command always carries 9 fields. Missing lines become empty fields, and
                // lines beyond the ninth (codes included) are dropped.
                for (short i = 0; i < 9; i++)
                {
                    if (righeCliente.Length <= i)
                    {
                        comandoDatiCliente += "/";
                    }
                    else
                    {
                        string riga = righeCliente[i];
                        // Each line is cut to 32 characters before formatting, for example a
                        // 40-character address keeps its first 32.
                        if (riga.Length > 32)
                        {
                            riga = riga.Substring(0, 32);
                        }

                        comandoDatiCliente += this.GetStringaFormattata(riga) + "/";
                    }
                }

                ri = this.EseguiComando(comandoDatiCliente);
            }

            return ri;
        }

        /// <summary>
        /// Stampa di fine scontrino fiscale o non fiscale
        /// </summary>
        /// <param name="descrizione">Descrizione aggiuntiva da stampare a fine scontrino</param>
        /// <param name="totale">Importo del totale</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        public override bool FineFattura(string descrizione, decimal totale)
        {
            // Nothing is sent at the end of an invoice on this printer; the call always succeeds.
            return true;
        }

        /// <summary>
        /// Annulla la fattura in corso creando un sospeso
        /// </summary>
        public override bool AnnullaFattura()
        {
            // Cancelling an invoice uses the same command path as cancelling a receipt.
            return this.AnnullaScontrino();
        }

        /// <summary>
        /// Stampa del codice fiscale o della partita IVA senza la specifica del tipo di documento
        /// </summary>
        /// <param name="codice">Codice fiscale o partita IVA da stampare</param>
        /// <returns></returns>
        public override bool StampaCodFiscPIva(string codice)
        {
            bool ris = true;
            string command = null;
            // An empty or null code is not sent and returns false.
            if (!string.IsNullOrEmpty(codice))
            {
                // Comando per CF/PI
                command = string.Format("I/{0}/0/", codice);
                ris = this.EseguiComando(command);
            }
            else
            {
                ris = false;
            }

            return ris;
        }

        /// <summary>
        /// Stampa la riga del pagamento
        /// </summary>
        /// <param name="importo">Importo del pagamento</param>
        /// <param name="tipo">Pagamento</param>
        /// <param name="descrizione">Descrizione Pagamento</param>
        /// <param name="residuo">Residuo del Pagamento</param>
        /// <returns>True se l'Operazione è andata a buon fine</returns>
        public override bool StampaPagamento(decimal importo, Enumerazioni.TipoPagamento tipo, string descrizione, decimal residuo)
        {
            // The amount is sent with a dot and two decimals, for example 12.5 becomes "12.50".
            string pag = GetFormatoImportoFiscale(importo);
            string indice;
            string descr = string.Empty;
            string vuoto = string.Empty;
            // With type Nessuno, the description starts empty and is padded to 16 spaces when no
            // caller text is given.
            if (tipo != frwStampe.Enumerazioni.TipoPagamento.Nessuno)
            {
                descr = this.GetDescrizionePagamento(tipo);
            }

            // Caller text takes priority over the type description. Both end up padded to 16
            // characters, and caller text is also cut to 16.
            if (string.IsNullOrEmpty(descrizione))
            {
                // Text taken from the type is padded but not cut, so a type description longer
                // than 16 characters is sent in full.
                descr = descr.PadRight(16, ' ');
            }
            else
            {
                descr = this.GetStringaFormattata(descrizione).PadRight(16, ' ').Substring(0, 16);
            }

            string sottoindice;
            this.GetIndicePagamento(tipo, out indice, out sottoindice);
            // Only indice is used; sottoindice is not part of the Axon command. The field after
            // the description is left empty, and vuoto fills the last one.
            string valore = string.Format("5/{0}/{1}/{2}//{3}/", indice, pag, descr, vuoto);

            return this.EseguiComando(valore);
        }

        /// <summary>
        /// Restituisce l'indice del pagamento in funzione del tipo.
        /// </summary>
        /// <param name="tipoPagamento"></param>
        /// <param name="indice"></param>
        /// <param name="sottoindice"></param>
        public override void GetIndicePagamento(Enumerazioni.TipoPagamento tipoPagamento, out string indice, out string sottoindice)
        {
            // This printer has no subindex, so it is always empty.
            sottoindice = string.Empty;
            switch (tipoPagamento)
            {
                case frwStampe.Enumerazioni.TipoPagamento.Assegno:
                    indice = "4";
                    break;
                case frwStampe.Enumerazioni.TipoPagamento.BuonoPasto:
                    indice = "3";
                    break;
                case frwStampe.Enumerazioni.TipoPagamento.CartaDiCredito:
                    indice = "5";
                    break;
                // Credit card and Bancomat map to the same index 5; the printer records them under
                // one payment type.
                case frwStampe.Enumerazioni.TipoPagamento.Bancomat:
                    indice = "5";
                    break;
                case frwStampe.Enumerazioni.TipoPagamento.Sospeso:
                    indice = "2";
                    break;
                case frwStampe.Enumerazioni.TipoPagamento.Contanti:
                // Unknown types are recorded as cash (index 1).
                default:
                    indice = "1";
                    break;
            }
        }

        /// <summary>
        /// Stampa la riga del pagamento
        /// </summary>
        /// <param name="importo">Importo del pagamento</param>
        /// <param name="tipo">Tipo di pagamento</param>
        /// <param name="descrizione">Descrizione Pagamento</param>
        /// <param name="residuo">Residuo del Pagamento</param>
        /// <returns>True se l'Operazione è andata a buon fine</returns>
        public bool StampaPagamento(decimal importo, int tipo, string descrizione, decimal residuo)
        {
            // This overload takes the printer index directly, with no mapping. tipo is written as
            // a plain number.
            string pag = GetFormatoImportoFiscale(importo);
            string descr = string.Empty;
            string vuoto = string.Empty;
            if (string.IsNullOrEmpty(descrizione))
            {
                // With no description, "PAGATO" padded to 16 characters is printed.
                descr = "PAGATO".PadRight(16, ' ');
            }
            else
            {
                descr = this.GetStringaFormattata(descrizione).PadRight(16, ' ').Substring(0, 16);
            }

            string valore = string.Format("5/{0}/{1}/{2}//{3}/", tipo, pag, descr, vuoto);

            return this.EseguiComando(valore);
        }

        /// <summary>
        /// Determina il numero di colonne che compongono la testa di un documento commerciale
        /// </summary>
        public override int NumeroColonne
        {
            get
            {
                // The default is 48 columns; subclasses such as the EDO+ driver set their own
                // value.
                return mNumeroColonne;
            }

            set
            {
                mNumeroColonne = value;
            }
        }

        /// <summary>
        /// Determina se la stampante emette le fatture sul fiscale(true) o sul commerciale(false)
        /// </summary>
        public override bool IsGestisceFattureSuFiscale
        {
            get
            {
                // Invoices are issued on the fiscal output for this printer.
                return true;
            }
        }

        /// <summary>
        /// Genera la copia di cortesia da stampare dopo la stampa della fattura
        /// </summary>
        public override bool IsDupliceCopiaFatturaAutomatica
        {
            get
            {
                // The printer produces the courtesy copy of an invoice itself.
                return true;
            }
        }

        /// <summary>
        /// Stampa il codice a barre sullo scontrino
        /// </summary>
        /// <param name="valore">Codice a Barre da stampare</param>
        /// <param name="tipoCodice">Tipologia di codice da stampare</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        public override bool StampaBarcode(string valore, Enumerazioni.EnumCodiciABarre tipoCodice)
        {
            // For a type not listed, cod and the length stay empty and the command is still sent
            // with empty fields.
            string cod = string.Empty;
            string numCarattValore = string.Empty;
            switch (tipoCodice)
            {
                case frwStampe.Enumerazioni.EnumCodiciABarre.EAN8:
                    cod = "68";
                    numCarattValore = "7";
                    // Only the first 7 digits of an 8-digit EAN8 are sent, since the length field
                    // is fixed at "7". A 7-digit value passes unchanged.
                    if (valore.Length == 8)
                    {
                        valore = valore.Substring(0, 7);
                    }

                    break;
                case frwStampe.Enumerazioni.EnumCodiciABarre.EAN13:
                    cod = "67";
                    numCarattValore = "12";
                    // Likewise, a 13-digit EAN13 is cut to 12 digits to match the fixed length
                    // "12".
                    if (valore.Length == 13)
                    {
                        valore = valore.Substring(0, 12);
                    }

                    break;
                case frwStampe.Enumerazioni.EnumCodiciABarre.CODE39:
                    cod = "69";
                    // CODE39 has variable length, so the length field is taken from the value, for
                    // example "ABC123" sends "6".
                    numCarattValore = valore.Length.ToString();
                    break;
            }

            // Field order is fixed prefix 40/2/2, symbology code, character count, value.
            string comando = string.Format("[/40/2/2/{0}/{1}/{2}/", cod, numCarattValore, valore);
            return this.EseguiComando(comando);
        }

        /// <summary>
        /// Stampa la descrizione aggiuntiva dell'articolo
        /// </summary>
        public override bool StampaDescrizioneAggiuntivaArticolo(string descrizione)
        {
            // Additional descriptions are printed as free text lines with no width handling of
            // their own.
            return this.StampaStringa(descrizione);
        }

        /// <summary>
        /// Stampa le righe fisse sullo scontrino
        /// </summary>
        /// <param name="messaggio">Messaggi da stampare</param>
        public override bool StampaRigheFisse(string[] messaggio)
        {
            bool ris = true;
            if (messaggio.Length > 0)
            {
                // A blank separator line comes before the block; its result is not checked. An
                // empty array prints nothing, not even the separator.
                this.StampaStringa(" ");
                foreach (string riga in messaggio)
                {
                    // Printing stops at the first failed line, and false is returned.
                    ris = this.StampaStringa(riga);
                    if (!ris)
                    {
                        break;
                    }
                }
            }

            return ris;
        }

        /// <summary>
        /// Stampa le righe di cortesia sullo scontrino
        /// </summary>
        /// <param name="messaggio">Messaggio da inserire come scontrino di cortesia</param>
        public override bool StampaRigheCortesia(string[] messaggio)
        {
            // Courtesy lines print exactly like fixed lines, including the blank separator.
            return this.StampaRigheFisse(messaggio);
        }

        /// <summary>
        /// Stampa delle righe di display
        /// Per come sono stampanti di markerting hanno solamente due righe di display
        /// </summary>        
        /// <param name="messaggio">Messaggio</param>
        public override bool VisualizzaMessaggioDisplay(string messaggio)
        {
            bool elaborazioneCorretta = true;

            // Devido ai codici usuali devo procedere in questo modo per adattarmi agli standard richiesti da Axon
            int numeroDiCaratteriPerRiga = this.GetNumeroColonneDisplay();

            // Normalizzo il messaggio che sarà cmq vuoto in caso di problemi
            messaggio = this.GetStringaFormattata(messaggio).PadRight(numeroDiCaratteriPerRiga * 2);

            // The message fills two display rows. With 20 columns per row, a 50-character message
            // shows characters 1 to 20 and 21 to 40, and the rest is dropped. A short message is
            // padded with spaces.
            string r1 = messaggio.Substring(0, numeroDiCaratteriPerRiga);
            string r2 = messaggio.Substring(numeroDiCaratteriPerRiga, numeroDiCaratteriPerRiga);

            string command1 = string.Format("7/0/1/{0}/", r1);
            string command2 = string.Format("7/0/2/{0}/", r2);

            elaborazioneCorretta = this.EseguiComando(command1);
            // The second row is sent only if the first one succeeded.
            if (elaborazioneCorretta)
            {
                elaborazioneCorretta = this.EseguiComando(command2);
            }

            return elaborazioneCorretta;
        }

        /// <summary>
        /// Numero massimo di righe fisse da poter stampare
        /// </summary>
        public override int NumMaxRigheFisse
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Apertura del cassetto.
        /// Il comando Non controlla lo stato del cassetto stesso.
        /// (In pratica apre il cassetto anche se è già aperto)
        /// </summary>
        public override bool AperturaCassetto()
        {
            // The drawer opening does not depend on its state; the command is sent every time.
            string comando = "q/1/";
            return this.EseguiComando(comando);
        }

        // FUNZIONI INERENTI ALLE NOTE DI CREDITO
        #region NOTE DI CREDITO
        /// <summary>
        /// Inizio del documento non fiscale in cui è specificato il motivo del reso
        /// </summary>
        /// <param name="numeroProgressivo">Numero del reso effettato</param>
        /// <param name="totale">Totale del Reso</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        public override bool InizioNotaDiCredito(string numeroProgressivo, decimal totale)
        {
            // The return number is appended after "N. " with no formatting or length check.
            string comando = "-/N. " + numeroProgressivo;
            return this.EseguiComando(comando);
        }

        /// <summary>
        /// Effettura il reso dell'articolo.
        /// A differenza della vendita non serve specificare l'aliquota e la reparto di appartenenza
        /// </summary>
        /// <param name="descrizione"></param>
        /// <param name="reparto">Reparto</param>
        /// <param name="prezzoUnitario">Prezzo netto unitario comprensivo di scontrino articolo</param>
        /// <param name="quantita">Quantita</param>
        /// <param name="totale">Prezzo Totale</param>
        /// <param name="descrizioneAggiuntiva">Descrizione aggiuntiva inserito dove è possibile</param>
        /// <param name="aliquotaReparto">Aliquota di appartenza</param>
        /// <param name="aliquotaNatura">Parametro poco importante per Axon</param>
        /// <returns>Return True se l'opreazione è andata a buon fine</returns>
        public bool Reso(string descrizione, int reparto, decimal prezzoUnitario, int quantita, decimal totale, string descrizioneAggiuntiva, decimal aliquotaReparto, string aliquotaNatura)
        {
            //Converte il numero in Stringa
            string sReparto = reparto.ToString("00");

            //Formatta il valore dell'aliquota
            string sAliquotaReparto = aliquotaReparto.ToString("#0.00").Replace(',', '.');
            //Trasforma il prezzo unitario in un importo fiscale
            string sPrezzo = this.GetFormatoImportoFiscale(prezzoUnitario);

            //Trasforma la quantità in una stringa convertendolo in un'importo fiscale
            string sQuantita = quantita.ToString("#0.000").Replace(',', '.');

            //Ricodificla descrizione articolo
            if (descrizione != string.Empty)
            {
                // The description is sent at exactly 20 characters. An empty description is sent
                // empty, without padding.
                descrizione = this.GetStringaFormattata(descrizione);
                descrizione = descrizione.PadRight(20).Substring(0, 20);
            }

            //Formatta descrizione aggiuntiva
            if (descrizioneAggiuntiva != string.Empty)
            {
                descrizioneAggiuntiva = this.GetStringaFormattata(descrizioneAggiuntiva);
            }

            // With InviaAliquota false (as in this class), the rate field is sent empty.
            if (!InviaAliquota)
            {
                sAliquotaReparto = string.Empty;
            }

            //Creazione della stringa
            string comando = string.Format("3/N/{0}/{4}/{1}/{2}/{3}/{5}/", descrizione, sQuantita, sPrezzo, sReparto, descrizioneAggiuntiva, sAliquotaReparto);
            return this.EseguiComando(comando);
        }
        #endregion NOTE DI CREDITO

        /// <summary>
        /// Tratta l'elaborazione di un buffer di caratteri ricevuto da comando stampante
        /// </summary>
        /// <param name="bufferRicevuto">Buffer_Ricevuto</param>
        /// <param name="isBusy">isBusy</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        protected override bool GestioneBufferRicevuto(char[] bufferRicevuto, out bool isBusy)
        {
            isBusy = false;
            bool ris = true;
            if (bufferRicevuto != null)
            {
                // Field 0 of the reply is the error code; field 1 is read only when there is an
                // error.
                var dati = GetDati(bufferRicevuto, true);
                string codiceErrore = dati[0];

                /* La FW modificata per gestire il CD invia un ack dopo ogni comando nel caso di esito negativo del comando stesso,
                 * visto che per l'IS è il codice 00 significa che ha ricevuto l'ack del PC ovvero di aver inviato il comando.
                 * E' necessario inviare un ack alla stampante anche se nn pervenisse nesun esito dall'IS */
                if (mInterfaccia != GestoreStampantiPOS.TipoInterfaccia.EthernetTCP)
                {
                    // On serial and other non-TCP links, an ACK is sent for every reply, before
                    // the code is examined, as the comment above requires.
                    this.WriteBytes(new char[] { '\u0006' }, false);
                }
                
                // "00" means the command was accepted; the status field is then not read.
                if (codiceErrore != "00")
                {
                    string stato = dati[1];

                    int statoInteger = 0;
                    // The status is read as hex. If it cannot be parsed, 2 is used: bit 0 is
                    // clear, so the error code is looked up instead of retrying.
                    stato = "0x" + stato;
                    try
                    {
                        statoInteger = Convert.ToInt32(stato, 16);
                    }
                    catch
                    {
                        statoInteger = 2;
                    }

                    // Bit 0 of the status marks the printer as busy. The code is then not turned
                    // into an error, and isBusy lets the caller retry.
                    if ((statoInteger & 1) == 1)
                    {
                        // Impostata busy
                        isBusy = true;
                    }
                    else
                    {
                        int r = 0;
                        string msg = this.GetErroreStampanteFromCodice(codiceErrore, out r);
                        // Only a return level of 1 (code 26) counts as busy. Every other level,
                        // including 0 for unknown codes, sets Errore and fails.
                        if (r == 1)
                        {
                            isBusy = true;
                        }
                        else
                        {
                            Errore = msg;
                            ris = false;
                        }
                    }
                }
            }
            else
            {
                ris = false;
            }

            return ris;
        }        

        /// <summary>
        /// Ritorna il En_Messaggio a seconda del codErrore passato in ingresso
        /// </summary>
        /// <param name="codErrore"></param>
        /// <param name="ritorno"></param>
        /// <returns></returns>
        public override string GetErroreStampanteFromCodice(string codErrore, out int ritorno)
        {
            string mes = string.Empty;
            ritorno = 0;
            // The code is parsed as hex, so "1A" selects case 26. A non-hex code throws
            // FormatException.
            switch (System.Int32.Parse(codErrore, NumberStyles.AllowHexSpecifier))
            {
                case (1):
                    mes = this.GetRisorsa("AXNErrore1");
                    ritorno = 2;
                    break;
                case (2):
                    mes = this.GetRisorsa("AXNErrore2");
                    ritorno = 2;
                    break;
                case (3):
                    mes = this.GetRisorsa("AXNErrore3");
                    ritorno = 2;
                    break;
                case (4):
                    mes = this.GetRisorsa("AXNErrore4");
                    ritorno = 2;
                    break;
                case (5):
                    mes = this.GetRisorsa("AXNErrore5");
                    ritorno = 2;
                    break;
                case (6):
                    mes = this.GetRisorsa("AXNErrore6");
                    ritorno = 2;
                    break;
                case (7):
                    mes = this.GetRisorsa("AXNErrore7");
                    ritorno = 2;
                    break;
                case (8):
                    mes = this.GetRisorsa("AXNErrore8");
                    ritorno = 2;
                    break;
                case (9):
                    mes = this.GetRisorsa("AXNErrore9");
                    ritorno = 2;
                    break;
                case (10):
                    mes = this.GetRisorsa("AXNErrore10");
                    ritorno = 2;
                    break;
                case (11):
                    mes = this.GetRisorsa("AXNErrore11");
                    ritorno = 2;
                    break;
                case (12):
                    mes = this.GetRisorsa("AXNErrore12");
                    ritorno = 2;
                    break;
                case (13):
                    mes = this.GetRisorsa("AXNErrore13");
                    ritorno = 2;
                    break;
                case (14):
                    mes = this.GetRisorsa("AXNErrore14");
                    ritorno = 2;
                    break;
                case (15):
                    mes = this.GetRisorsa("AXNErrore15");
                    ritorno = 2;
                    break;
                case (16):
                    mes = this.GetRisorsa("AXNErrore16");
                    ritorno = 2;
                    break;
                case (17):
                    mes = this.GetRisorsa("AXNErrore17");
                    ritorno = 2;
                    break;
                case (18):
                    mes = this.GetRisorsa("AXNErrore18");
                    ritorno = 2;
                    break;
                case (19):
                    mes = this.GetRisorsa("AXNErrore19");
                    ritorno = 2;
                    break;
                case (20):
                    mes = this.GetRisorsa("AXNErrore20");
                    ritorno = 2;
                    break;
                case (21):
                    mes = this.GetRisorsa("AXNErrore21");
                    ritorno = 2;
                    break;
                case (22):
                    mes = this.GetRisorsa("AXNErrore22");
                    ritorno = 2;
                    break;
                case (23):
                    mes = this.GetRisorsa("AXNErrore23");
                    ritorno = 2;
                    break;
                case (24):
                    mes = this.GetRisorsa("AXNErrore24");
                    ritorno = 2;
                    break;
                case (25):
                    mes = this.GetRisorsa("AXNErrore25");
                    ritorno = 2;
                    break;
                case (26):
                    mes = this.GetRisorsa("AXNErrore26");//stampante busy
                    // The only code reported with level 1, so GestioneBufferRicevuto treats it as
                    // busy rather than as an error.
                    ritorno = 1;
                    break;
                case (27):
                    mes = this.GetRisorsa("AXNErrore27");
                    ritorno = 2;
                    break;
                case (28):
                    mes = this.GetRisorsa("AXNErrore28");
                    ritorno = 2;
                    break;
                case (29):
                    mes = this.GetRisorsa("AXNErrore29");
                    // Besides 1, the levels used are 2, 4 and 9. This method only assigns them;
                    // the callers shown here distinguish only 1 from the rest.
                    ritorno = 9;
                    break;
                case (30):
                    mes = this.GetRisorsa("AXNErrore30");
                    ritorno = 2;
                    break;
                case (31):
                    mes = this.GetRisorsa("AXNErrore31");
                    ritorno = 2;
                    break;
                case (32):
                    mes = this.GetRisorsa("AXNErrore32");
                    ritorno = 2;
                    break;
                case (33):
                    mes = this.GetRisorsa("AXNErrore33");
                    ritorno = 2;
                    break;
                case (34):
                    mes = this.GetRisorsa("AXNErrore34");
                    ritorno = 2;
                    break;
                case (35):
                    mes = this.GetRisorsa("AXNErrore35");
                    ritorno = 2;
                    break;
                case (36):
                    mes = this.GetRisorsa("AXNErrore36");
                    ritorno = 2;
                    break;
                case (37):
                    mes = this.GetRisorsa("AXNErrore37");
                    ritorno = 2;
                    break;
                case (38):
                    mes = this.GetRisorsa("AXNErrore38");
                    ritorno = 2;
                    break;
                case (39):
                    mes = this.GetRisorsa("AXNErrore39");
                    ritorno = 2;
                    break;
                case (40):
                    mes = this.GetRisorsa("AXNErrore40");
                    ritorno = 2;
                    break;
                case (41):
                    mes = this.GetRisorsa("AXNErrore41");
                    ritorno = 2;
                    break;
                case (42):
                    mes = this.GetRisorsa("AXNErrore42");
                    ritorno = 9;
                    break;
                case (43):
                    mes = this.GetRisorsa("AXNErrore43");
                    ritorno = 9;
                    break;
                case (44):
                    mes = this.GetRisorsa("AXNErrore44");
                    ritorno = 4;
                    break;
                case (45):
                    mes = this.GetRisorsa("AXNErrore45");
                    ritorno = 9;
                    break;
                case (46):
                    mes = this.GetRisorsa("AXNErrore46");
                    ritorno = 9;
                    break;
                case (47):
                    mes = this.GetRisorsa("AXNErrore47");
                    ritorno = 9;
                    break;
                case (48):
                    mes = this.GetRisorsa("AXNErrore48");
                    ritorno = 9;
                    break;
                case (49):
                    mes = this.GetRisorsa("AXNErrore49");
                    ritorno = 9;
                    break;
                case (50):
                    mes = this.GetRisorsa("AXNErrore50");
                    ritorno = 9;
                    break;
                case (51):
                    mes = this.GetRisorsa("AXNErrore51");
                    ritorno = 4;
                    break;
                case (52):
                    mes = this.GetRisorsa("AXNErrore52");
                    ritorno = 9;
                    break;
                case (53):
                    mes = this.GetRisorsa("AXNErrore53");
                    ritorno = 2;
                    break;
                case (54):
                    mes = this.GetRisorsa("AXNErrore54");
                    ritorno = 2;
                    break;
                case (55):
                    mes = this.GetRisorsa("AXNErrore55");
                    ritorno = 2;
                    break;
                case (56):
                    mes = this.GetRisorsa("AXNErrore56");
                    ritorno = 2;
                    break;
                case (57):
                    mes = this.GetRisorsa("AXNErrore57");
                    ritorno = 2;
                    break;
                case (58):
                    mes = this.GetRisorsa("AXNErrore58");
                    ritorno = 2;
                    break;
                case (59):
                    mes = this.GetRisorsa("AXNErrore59");
                    ritorno = 2;
                    break;
                case (60):
                    mes = this.GetRisorsa("AXNErrore60");
                    ritorno = 9;
                    break;
                case (61):
                    mes = this.GetRisorsa("AXNErrore61");
                    ritorno = 2;
                    break;
                case (62):
                    mes = this.GetRisorsa("AXNErrore62");
                    ritorno = 2;
                    break;
                case (63):
                    mes = this.GetRisorsa("AXNErrore63");
                    ritorno = 2;
                    break;
                case (64):
                    mes = this.GetRisorsa("AXNErrore64");
                    ritorno = 2;
                    break;
                case (65):
                    mes = this.GetRisorsa("AXNErrore65");
                    ritorno = 2;
                    break;
                case (66):
                    mes = this.GetRisorsa("AXNErrore66");
                    ritorno = 2;
                    break;
                case (67):
                    mes = this.GetRisorsa("AXNErrore67");
                    ritorno = 2;
                    break;
                case (68):
                    mes = this.GetRisorsa("AXNErrore68");
                    ritorno = 2;
                    break;
                case (69):
                    mes = this.GetRisorsa("AXNErrore69");
                    ritorno = 2;
                    break;
                case (70):
                    mes = this.GetRisorsa("AXNErrore70");
                    ritorno = 2;
                    break;
                case (71):
                    mes = this.GetRisorsa("AXNErrore71");
                    // No level is set here, so the value stays at the initial 0, the same as an
                    // unknown code.
                    break;
                case (72):
                    mes = this.GetRisorsa("AXNErrore72");
                    ritorno = 2;
                    break;
                case (73):
                    mes = this.GetRisorsa("AXNErrore73");
                    ritorno = 2;
                    break;
                case (74):
                    mes = this.GetRisorsa("AXNErrore74");
                    ritorno = 2;
                    break;
                case (75):
                    mes = this.GetRisorsa("AXNErrore75");
                    ritorno = 2;
                    break;
                case (76):
                    mes = this.GetRisorsa("AXNErrore76");
                    ritorno = 2;
                    break;
                case (77):
                    mes = this.GetRisorsa("AXNErrore77");
                    ritorno = 2;
                    break;
                case (78):
                    mes = this.GetRisorsa("AXNErrore78");
                    ritorno = 2;
                    break;
                case (79):
                    mes = this.GetRisorsa("AXNErrore79");
                    ritorno = 2;
                    break;
                case (80):
                    mes = this.GetRisorsa("AXNErrore80");
                    ritorno = 2;
                    break;
                case (81):
                    mes = this.GetRisorsa("AXNErrore81");
                    ritorno = 2;
                    break;
                case (82):
                    mes = this.GetRisorsa("AXNErrore82");
                    ritorno = 2;
                    break;
                case (83):
                    mes = this.GetRisorsa("AXNErrore83");
                    ritorno = 2;
                    break;
                case (84):
                    mes = this.GetRisorsa("AXNErrore84");
                    ritorno = 2;
                    break;
                case (85):
                    mes = this.GetRisorsa("AXNErrore85");
                    ritorno = 2;
                    break;
                case (86):
                    mes = this.GetRisorsa("AXNErrore86");
                    ritorno = 2;
                    break;
                case (87):
                    mes = this.GetRisorsa("AXNErrore87");
                    ritorno = 9;
                    break;
                case (88):
                    mes = this.GetRisorsa("AXNErrore88");
                    ritorno = 9;
                    break;
                case (89):
                    mes = this.GetRisorsa("AXNErrore89");
                    ritorno = 9;
                    break;
                case (90):
                    mes = this.GetRisorsa("AXNErrore90");
                    ritorno = 9;
                    break;
                case (91):
                    mes = this.GetRisorsa("AXNErrore91");
                    ritorno = 9;
                    break;
                case (92):
                    mes = this.GetRisorsa("AXNErrore92");
                    ritorno = 9;
                    break;
                case (93):
                    mes = this.GetRisorsa("AXNErrore93");
                    ritorno = 9;
                    break;
                case (94):
                    mes = this.GetRisorsa("AXNErrore94");
                    ritorno = 9;
                    break;
                case (95):
                    mes = this.GetRisorsa("AXNErrore95");
                    ritorno = 9;
                    break;
                case (96):
                    mes = this.GetRisorsa("AXNErrore96");
                    ritorno = 9;
                    break;
                case (97):
                    mes = this.GetRisorsa("AXNErrore97");
                    ritorno = 9;
                    break;
                case (98):
                    mes = this.GetRisorsa("AXNErrore98");
                    ritorno = 9;
                    break;
                case (99):
                    mes = this.GetRisorsa("AXNErrore99");
                    ritorno = 9;
                    break;
                case (100):
                    mes = this.GetRisorsa("AXNErrore100");
                    ritorno = 9;
                    break;
                case (101):
                    mes = this.GetRisorsa("AXNErrore101");
                    ritorno = 9;
                    break;
                case (102):
                    mes = this.GetRisorsa("AXNErrore102");
                    ritorno = 9;
                    break;
                case (103):
                    mes = this.GetRisorsa("AXNErrore103");
                    ritorno = 9;
                    break;
                case (104):
                    mes = this.GetRisorsa("AXNErrore104");
                    ritorno = 9;
                    break;
                case (105):
                    mes = this.GetRisorsa("AXNErrore105");
                    ritorno = 9;
                    break;
                case (106):
                    mes = this.GetRisorsa("AXNErrore106");
                    ritorno = 9;
                    break;
                case (107):
                    mes = this.GetRisorsa("AXNErrore107");
                    ritorno = 9;
                    break;
                case (108):
                    mes = this.GetRisorsa("AXNErrore108");
                    ritorno = 9;
                    break;
                case (109):
                    mes = this.GetRisorsa("AXNErrore109");
                    ritorno = 9;
                    break;
                case (110):
                    mes = this.GetRisorsa("AXNErrore110");
                    ritorno = 9;
                    break;
                case (111):
                    mes = this.GetRisorsa("AXNErrore111");
                    ritorno = 9;
                    break;
                default:
                    // An unknown code returns an empty message with level 0, so the caller fails
                    // with an empty Errore.
                    mes = string.Empty;
                    ritorno = 0;
                    break;
            }

            return mes;
        }

        /// <summary>
        /// Ritorna il formato dell'importo
        /// </summary>
        /// <param name="importo">Importo da formattare</param>
        /// <returns>Importo formattato</returns>
        public string GetFormatoImportoFiscale(decimal importo)
        {
            // The output always has at least one integer digit and two decimals, for example 5
            // becomes "5.00" and 1234.5 becomes "1234.50". A comma from the current culture is
            // turned into a dot.
            return importo.ToString("##0.00").Replace(",", ".");
        }

        /// <summary>
        /// Restituisce il progressivo dell'ultimo scontrino ( anche se lo scontrino corrente è annullato)
        /// </summary>
        /// <returns>Numero di scontrino </returns>
        public override int GetNumeroScontrino()
        {
            int nScontrino = -1;
            char[] bufferRicevuto = null;
            if (this.EseguiComando("0/", out bufferRicevuto))
            {
                var dati = GetDati(bufferRicevuto, false);
                // Field 6 of the "0/" reply is the receipt counter. If it does not parse, TryParse
                // sets the result to 0, not -1. -1 is returned only when the command fails.
                int.TryParse(dati[6], out nScontrino);
            }

            return nScontrino;
        }

        /// <summary>
        /// Restituisce il progressivo dell'ultima chiusura eseguita sull'RT
        /// </summary>
        /// <returns>Numero di chiusura senza il calore di punto</returns>
        public override int GetNumeroUltimaChiusura()
        {
            int numChiusura = -1;
            char[] buffer = null;
            if (this.EseguiComando("i/", out buffer))
            {
                var dati = GetDati(buffer, false);
                int valoreLetto;
                // The reply must contain at least three fields, since field 2 holds the closure
                // number. Otherwise -1 is kept.
                if (dati != null && dati.Length > 2 && int.TryParse(dati[2], out valoreLetto))
                {
                    numChiusura = valoreLetto;
                }
            }

            return numChiusura;
        }

        public override int GetNumeroChiusuraCorrente()
        {
            int numero = -1;
            int num = this.GetNumeroUltimaChiusura();
            if (num >= 0)
            {
                // The current closure is the last one plus 1, for example 57 gives 58. -1 is
                // passed through when the last closure cannot be read.
                numero = num + 1;
            }

            return numero;
        }

        public void Test1()
        {
            char[] buffer = null;
            bool ris = this.EseguiComando("v", out buffer);
            string datiStato = new string(buffer);
            buffer = null;
            ris = this.EseguiComando(",/10", out buffer);
            datiStato = new string(buffer);
        }
        #endregion
    }
}
