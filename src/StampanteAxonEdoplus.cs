namespace frwStampe
{
    using System;

    /// <summary>
    /// Stampante driver per Axon EDO+ e Helios con gestione messaggi RT
    /// </summary>
    public class StampanteAxonEdoplus : frwStampe.StampanteAxonSF20
    {
        /// <summary>
        /// Tipologia di Hardware
        /// </summary>
        private enum Modello
        {
            Edoplus,
            Helios
        }

        public StampanteAxonEdoplus(string nome, frwStampe.StampanteDriverBase.EnumLingua lingua)
            : base(nome, lingua)
        {
            // EDO+ and Helios heads are 32 columns wide, replacing the 48 set by the Axon base.
            this.NumeroColonne = 32;
        }

        public StampanteAxonEdoplus(string nome, frwStampe.StampanteDriverBase.EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia)
            : base(nome, lingua, tipoInterfaccia)
        {
            this.NumeroColonne = 32;
        }

        #region Proprietà

        /// <summary>
        /// Ritorna il numero di caratteri disponibili sulla oputpur fiscale per la descrizione brave dell'articolo venduto
        /// </summary>
        public override int NumeroColonneDescrizioneVendita
        {
            get
            {
                // The sale description is fixed at 20 characters here, whatever SetTipoCarta sets
                // in the base class.
                return 20;
            }
        }

        /// <summary>
        /// Numero di colonne utilizzabili sulla stampa fiscale per la descrizione aggiuntiva
        /// </summary>
        /// <remarks>
        /// Documentazione: Stampa fiscale 32 progressivo relativo all'utente pagina 5 e 18/A pag 57
        /// </remarks>
        public override int NumeroColonneDescrizioneAggiuntiva
        {
            get
            {
                // Additional descriptions may use 30 characters.
                return 30;
            }
        }

        /// <summary>
        /// Ritorna il numero di colonne utilizzabili sulla stampa fiscale per la visualizzazione delle descrizioni di sconto a valore.
        /// </summary>
        public override int NumeroColonneDescrizioneSconto
        {
            get
            {
                // Value discount descriptions are limited to 15 characters.
                return 15;
            }
        }


        #endregion Proprietà


        /// <summary>
        /// Effettua il confronto con il firmare corrente per determinare quali funzionalità eseguire in base al firmware stesso
        /// </summary>
        protected override void ImpostaParametriFirmware()
        {
            try
            {
                // The firmware version is read only once and then kept in mFirmware.
                if (mFirmware == null)
                {
                    mFirmware = this.GetValoreFirmware();
                }

                // An unrecognized model leaves every feature flag unchanged.
                Modello? modello = this.GetModel();
                if (modello != null)
                {
                    if (modello == Modello.Edoplus)
                    {
                        // Si tratta del modello EDO+                  
                        System.Version v_82_1 = new System.Version("82.1");
                        System.Version v_82_3 = new System.Version("82.3");

                        // A partire dal 82.1 è possibile gestire i messaggi RT
                        if (mFirmware >= v_82_1)
                        {
                            mMessaggiRT = true;
                            mAnnulloDocumentoCommercialeV2 = true;
                            mResoDocumentoCommercialeV2 = true;
                            mGestisceVenditeZero = true;
                            mGestisceParametroVenditeZero = true;
                            mIsAbilitataRichiestaChiusurePendenti = true;
                            mIsAbilitatoInvioChiusurePendenti = true;
                        }

                        // Returns by department need at least 82.3 on EDO+.
                        if (mFirmware >= v_82_3)
                        {
                            this.mGestisceResoPerReparto = true;
                        }
                    }
                    else if (modello == Modello.Helios)
                    {
                        // Si tratta del modello Helios
                        System.Version v_54_1 = new System.Version("54.1");
                        System.Version v_54_3 = new System.Version("54.3");

                        // A partire dal 54.1 è possibile gestire i messaggi RT
                        if (mFirmware >= v_54_1)
                        {
                            mMessaggiRT = true;
                            mAnnulloDocumentoCommercialeV2 = true;
                            mResoDocumentoCommercialeV2 = true;
                        }

                        // A partire dalla versione 54.3 è possibile stampare le vendite ed i resi a zero
                        if (mFirmware >= v_54_3)
                        {
                            this.mGestisceVenditeZero = true;
                            this.mGestisceResoPerReparto = true;
                            mGestisceParametroVenditeZero = true;
                            mIsAbilitataRichiestaChiusurePendenti = true;
                            mIsAbilitatoInvioChiusurePendenti = true;
                        }
                    }
                }
            }
            catch
            {
                // Ignoro volutamente qualsiasi errore
            }
        }

        /// <summary>
        /// Restituisce  il modello Edoplus o Helios
        /// </summary>
        /// <returns>Modello</returns>
        private Modello? GetModel()
        {
            Modello? modello = null;
            char[] buffer;
            bool ris = this.EseguiComando("a/", out buffer);
            if (ris)
            {
                var dati = this.GetDati(buffer, false);
                if (dati != null && dati.Length > 0)
                {
                    // Field 2 of the "a/" reply identifies the model. "PD" is Helios, "CA" is
                    // EDO+, and anything else gives null.
                    string m = dati[2];
                    if (m == "PD")
                    {
                        modello = Modello.Helios;
                    }
                    else  if (m == "CA")
                    {
                        modello = Modello.Edoplus;
                    }
                }
            }

            return modello;
        }

        /// <summary>
        /// Metodo usato per estrapolare dalla stringa registrata lo stato della stampante fiscale
        /// </summary>
        /// <returns>Stringa che rappresenta il valore del campo cercato</returns>
        protected override System.Version GetValoreFirmware()
        {
            System.Version v = null;
            string s = (string)this.LeggiValoreStatoFiscale(frwStampe.Enumerazioni.ValoreStampanteFiscale.VersioneFirmware);
            if (!string.IsNullOrEmpty(s))
            {
                // The version is the text after the last 'T', with 'T' and spaces trimmed, for
                // example "... T 82.3" gives 82.3. A string without 'T' makes Substring throw.
                v = new Version(s.Substring(s.LastIndexOf("T"), s.Length - s.LastIndexOf("T")).Trim(new char[] { 'T', ' ' }));
            }

            return v;
        }


        /// <summary>
        /// Determina se la stampante emette le fatture sul fiscale(true) o sul commerciale(false)
        /// </summary>
        public override bool IsGestisceFattureSuFiscale
        {
            get
            {
                // These models issue invoices on the commercial output, unlike the Axon base
                // class.
                return false;
            }
        }
    }
}
