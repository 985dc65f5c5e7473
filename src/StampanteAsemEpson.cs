namespace frwStampe
{
    using System;

    /// <summary>
    /// Stampante fiscale Asem Tiglio e Quarzo. 
    /// Sono uguali sia a livello software che a livello hardware e cambia solo il logo della ditta produttrice.
    /// </summary>
    public class StampanteAsemEpson : StampanteEpson
    {
        /// <summary>
        /// COstruttore della classe.
        /// </summary>
        /// <param name="nome">Nome della stampante.</param>
        /// <param name="lingua">Lingua in cui stabilire le comunicazioni.</param>
        public StampanteAsemEpson(string nome, EnumLingua lingua)
            : base(nome, lingua)
        {
        }

        #region Proprietà

        /// <summary>
        /// Gets True se è gestita la modalità RT.
        /// </summary>
        public override bool IsGestisceModalitaRT
        {
            // RT mode is always reported as handled for this model, whatever the firmware.
            get { return true; }
        }

        /// <summary>
        /// Ritorna il numero delle colonne utilizzate sulla descrizione della vendità.
        /// </summary>
        public override int NumeroColonneDescrizioneVendita
        {
            get
            {
                // Fixed width of the sale description field; StampaPagamento pads or cuts the
                // payment text to exactly this many characters.
                return 38;
            }
        }
        #endregion Proprietà

        #region Metodi

        /// <summary>
        /// Ritorna il numero di caratteri che può contenere il display.
        /// </summary>
        /// <returns>Ritorna il numero di caratteri.</returns>
        public override int GetNumeroColonneDisplay()
        {
            // The display shows 16 characters; VisualizzaMessaggioDisplay spends 4 of them on the
            // left shift, leaving 12 for text.
            return 16;
        }

        /// <summary>
        /// Inizio della stampa di un documento commerciale; non invia comandi alla stampante.
        /// </summary>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool InizioStampa()
        {
            // Nothing is sent to open a commercial document, so callers can keep the same sequence
            // for every model.
            return true;
        }

        /// <summary>
        /// Fine della stampa di un documento commerciale; non invia comandi alla stampante.
        /// </summary>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool FineStampa()
        {
            // Nothing is sent to close a commercial document; the call only reports success.
            return true;
        }

        /// <summary>
        /// Avanzamento della carta; non invia comandi alla stampante.
        /// </summary>
        /// <param name="numRighe">Numero di righe di avanzamento.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool AvanzamentoCarta(int numRighe)
        {
            // Paper feed is not sent to this printer; numRighe is ignored and the call always
            // succeeds.
            return true;
        }

        /// <summary>
        /// Effettua la stampa dei dati del cliente in fase di emissione della fattura.
        /// </summary>
        /// <param name="stringa">Righe dell'intestazione della fattura.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public bool StampaDatiClienteFattura(string[] stringa)
        {
            // ri stays true only while every command sent succeeds.
            bool ri = true;
            int numRiga = 0;
            if (stringa == null || stringa.Length == 0)
            {
                // With no customer lines, five blank rows numbered 00 to 04 are sent with type
                // "5". Each row is NumeroColonne spaces wide.
                for (int a = 0; a < 5; a++)
                {
                    // a.ToString("00") always gives two digits, for example 3 becomes "03", so the
                    // row field keeps a fixed width.
                    string valore = "1078" + this.SOperatore + "5" + a.ToString("00").Substring(0, 2) + "01" + new string(' ', this.NumeroColonne);
                    ri &= this.EseguiComando(valore, false);
                }
            }
            else
            {
                foreach (string testoRiga in stringa)
                {
                    // Rows with customer text are numbered from 01, unlike the blank rows, which
                    // start at 00.
                    numRiga++;
                    string tr = numRiga.ToString("00");
                    // Text is formatted before it is cut to length, so the width check applies to
                    // what is actually sent.
                    string riga = this.GetStringaFormattata(testoRiga);

                    // riadatto la lunghezza al numero di caratteri ammessi dalla stampante
                    int numColonne = this.NumeroColonne;
                    // The printer expects every row at exactly NumeroColonne characters. With 40
                    // columns, a 45-character row loses its last 5 characters and a 30-character
                    // row gets 10 trailing spaces.
                    if (riga.Length > numColonne)
                    {
                        riga = riga.Substring(0, numColonne);
                    }
                    else
                    {
                        if (riga.Length < numColonne)
                        {
                            riga = riga.PadRight(numColonne, ' ');
                        }
                    }

                    // infine aggiungo i comandi di campi liberi
                    string comando = "1078" + this.SOperatore + "6" + tr.Substring(0, 2) + "01" + riga;

                    // The loop does not stop on a failed row; later rows are still sent.
                    ri &= this.EseguiComando(comando, false);
                }
            }

            return ri;
        }

        /// <summary>
        /// Stampa una fattura e la registra fiscalmente.
        /// </summary>
        /// <param name="numero">Numero della fattura.</param>
        /// <param name="totale">Totale della fattura.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool InizioFattura(string numero, decimal totale)
        {
            // Only the invoice number goes to the printer, appended as given. totale is not sent.
            string valore = "1089" + this.SOperatore + numero;
            return this.EseguiComando(valore, false);
        }

        /// <summary>
        /// Ripristina la stampante in modalità ricevuta dopo una fattura
        /// </summary>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool AnnullaFattura()
        {
            // Nothing is sent; the printer is not switched back explicitly and the call always
            // succeeds.
            return true;
        }

        /// <summary>
        /// Effettua la stampa di fine fattura.
        /// </summary>
        /// <param name="descrizione">Stringa di descrizione aggiuntiva in fondo alla fattura.</param>
        /// <param name="totale">Totale della fattura.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool FineFattura(string descrizione, decimal totale)
        {
            // Nothing is sent at the end of an invoice; descrizione and totale are ignored.
            return true;
        }

        /// <summary>
        /// Effettura la stampa di una stringa sul display.
        /// </summary>
        /// <param name="stringa">Stringa da visionare sul display.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool VisualizzaMessaggioDisplay(string stringa)
        {
            // The text is formatted before the 4-space prefix is added, so the prefix is never
            // stripped by formatting.
            stringa = this.GetStringaFormattata(stringa);
            //Con il cambio della stampante è richiesto lo spostamento della sinistra di 4 posizioni del testo mostrato sul display.
            stringa = "    " + stringa;
            // The width check runs after the prefix. With 16 columns, "ABCDEFGHIJKLMNOP" becomes "
            // ABCDEFGHIJKL", so only the first 12 characters of text are shown.
            int maxCaratteri = this.GetNumeroColonneDisplay();
            if (stringa.Length > maxCaratteri)
            {
                stringa = stringa.Substring(0, maxCaratteri);
            }
            else
            {
                if (stringa.Length < maxCaratteri)
                {
                    stringa = stringa.PadRight(maxCaratteri, ' ');
                }
            }

            // Layout is code 1062, operator, "0", exactly 16 display characters, then "01". The
            // field must keep its fixed width, or the trailing "01" moves.
            string valore = "1062" + this.SOperatore + "0" + stringa + "01";
            return this.EseguiComando(valore, false);
        }

        /// <summary>
        /// Stampa il barcode.
        /// </summary>
        /// <param name="valore">Valore del barcode.</param>
        /// <param name="tipoCodice">Tipo di barcode da stampare.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaBarcode(string valore, Enumerazioni.EnumCodiciABarre tipoCodice)
        {
            // Barcode printing is left to the base driver unchanged.
            return base.StampaBarcode(valore, tipoCodice);
        }

        /// <summary>
        /// Stampa una dgfe tra i due numeri specificati, ossia scarta le dgfe comprese in tal intervallo e stampa
        /// le altre.
        /// Questa versione è utile in fase di riconciliazione quando entrambi i range sono noti.
        /// </summary>
        /// <param name="data">Data della stampa.</param>
        /// <param name="daNumero">Numero di partenza della stampa.</param>
        /// <param name="aNumero">Numero di fine della stampa.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaDGFE(DateTime data, int daNumero, int aNumero)
        {
            // This model does not support this reprint. Callers get NotImplementedException, with
            // a localized message, instead of false.
            string messaggio = string.Format(this.GetRisorsa("ComandoNonGestitoParametro"), "StampaDGFE");
            throw new NotImplementedException(messaggio);
        }

        /// <summary>
        /// Stampa una dgfe tra i due numeri specificati, ossia scarta le dgfe comprese in tal intervallo e stampa
        /// le altre.
        /// Questa versione è utile in fase di riconciliazione nei casi in cui i progressivi di data non sono noti
        /// o il dispositivo non è allineato per alcune operazioni di data.
        /// </summary>
        /// <param name="daData">Data di partenza da partenza della stampa.</param>
        /// <param name="aData">Data di fine della stampa.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaDGFE(DateTime daData, DateTime aData)
        {
            // The date-range reprint is not supported either, and throws in the same way.
            string messaggio = string.Format(this.GetRisorsa("ComandoNonGestitoParametro"), "StampaDGFE");
            throw new NotImplementedException(messaggio);
        }

        /// <summary>
        /// Stampa le righe di cortesia sullo scontrino.
        /// </summary>
        /// <param name="messaggio">Messaggio da inserire come scontrino di cortesia.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaRigheCortesia(string[] messaggio)
        {
            // Each line goes through StampaDescrizioneAggiuntivaArticolo. A failed line does not
            // stop the rest, but the result becomes false.
            bool elaborazioneCorretta = true;
            foreach (string riga in messaggio)
            {
                // Lines are printed as additional item descriptions, so they follow that method's
                // length rules.
                if (!this.StampaDescrizioneAggiuntivaArticolo(riga))
                {
                    elaborazioneCorretta = false;
                }
            }

            return elaborazioneCorretta;
        }

        /// <summary>
        /// Stampa le righe fisse sullo scontrino.
        /// </summary>
        /// <param name="messaggio">Messaggi da stampare sullo scontrino come fissi.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaRigheFisse(string[] messaggio)
        {
            // Same rule as the courtesy lines: every line is attempted, and any failure makes the
            // result false.
            bool elaborazioneCorretta = true;
            foreach (string riga in messaggio)
            {
                if (!this.StampaDescrizioneAggiuntivaArticolo(riga))
                {
                    elaborazioneCorretta = false;
                }
            }

            return elaborazioneCorretta;
        }

        /// <summary>
        /// Stampa il tipo del prezzo.
        /// </summary>
        /// <param name="importo">Importo del prezzo.</param>
        /// <param name="tipo">Tipo del prezzo.</param>
        /// <param name="descrizione">Descrizione.</param>
        /// <param name="residuo">Resto.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaPagamento(decimal importo, Enumerazioni.TipoPagamento tipo, string descrizione, decimal residuo)
        {
            // The amount is sent in cents as nine digits, for example 12.50 becomes 1250.00 and is
            // sent as "000001250". Fractions of a cent are rounded by the format.
            string prezzoString = (importo * 100).ToString("000000000");
            string indice = "0";
            string sottoindice = "00";

            // The descrizione argument is not used here; the printed text always comes from the
            // payment type.
            string descrizioneTemp = this.GetDescrizionePagamento(tipo);

            // The "0" and "00" initial values are always replaced by the mapping.
            this.GetIndicePagamento(tipo, out indice, out sottoindice);

            // La descrizione deve avere lunghezza fissa
            descrizioneTemp = descrizioneTemp.PadRight(this.NumeroColonneDescrizioneVendita).Substring(0, this.NumeroColonneDescrizioneVendita);

            // Field order is code 1084, operator, 38-character text, 9-digit amount, 1-character
            // index, 2-character subindex, then "1".
            string valore = "1084" + this.SOperatore + descrizioneTemp + prezzoString + indice + sottoindice + "1";
            return this.EseguiComando(valore, false);
        }

        /// <summary>
        /// Restituisce l'indice del pagamento in funzione del tipo.
        /// </summary>
        /// <param name="tipoPagamento">Tipologia di pagamento.</param>
        /// <param name="indice">out:Indice del pagamento.</param>
        /// <param name="sottoindice">out:Sottoindice del pagamento.</param>
        public override void GetIndicePagamento(Enumerazioni.TipoPagamento tipoPagamento, out string indice, out string sottoindice)
        {
            // The printer tells payments apart by index plus subindex. Bancomat and cash share
            // index 0 and differ by subindex (01 and 00). Meal voucher and suspended share index 3
            // (01 and 05).
            switch (tipoPagamento)
            {
                case Enumerazioni.TipoPagamento.Assegno:
                    indice = "1";
                    sottoindice = "01";
                    break;
                case Enumerazioni.TipoPagamento.BuonoPasto:
                    indice = "3";
                    sottoindice = "01";
                    break;
                case Enumerazioni.TipoPagamento.Sospeso:
                    indice = "3";
                    sottoindice = "05";
                    break;
                case Enumerazioni.TipoPagamento.CartaDiCredito:
                    indice = "2";
                    sottoindice = "01";
                    break;
                case Enumerazioni.TipoPagamento.Bancomat:
                    indice = "0";
                    sottoindice = "01";
                    break;
                case Enumerazioni.TipoPagamento.Contanti:
                // Any type not listed, including unknown ones, is recorded as cash.
                default:
                    indice = "0";
                    sottoindice = "00";
                    break;
            }
        }
        #endregion Metodi

    }
}
