namespace frwStampe
{
    using System.Linq;

    /// <summary>
    /// Registratore di cassa con protocollo a campi separati da '/'.
    /// </summary>
    public class RegCassaMicrelec : StampanteDriverBase
    {
        #region Costanti e Variabili

        /// <summary>
        /// Se i comandi sono accumulati dalla stampante (modalità batch).
        /// </summary>
        protected bool mBufferAttivo;

        #endregion

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="nome">nome della stampante</param>
        public RegCassaMicrelec(string nome, StampanteDriverBase.EnumLingua lingua)
            : base(nome, lingua)
        {
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="nome">nome della stampante</param>
        public RegCassaMicrelec(string nome, StampanteDriverBase.EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia)
            : base(nome, lingua, tipoInterfaccia)
        {
        }

        #region Metodi

        /// <summary>
        /// Restituisce i campi di una risposta della stampante.
        /// </summary>
        /// <param name="buffer">Risposta ricevuta, STX ed ETX compresi</param>
        /// <param name="conIntestazione">Se includere codice e stato della risposta</param>
        /// <returns>I campi, vuoto se non c'è risposta</returns>
        protected string[] GetDati(char[] buffer, bool conIntestazione)
        {
            if (buffer == null)
            {
                return new string[0];
            }

            string[] campi = new string(buffer).Trim('\u0002', '\u0003').Split('/');
            return conIntestazione ? campi : campi.Skip(2).ToArray();
        }

        /// <summary>
        /// Stampa una riga di testo.
        /// </summary>
        /// <param name="testo">Testo da stampare</param>
        /// <returns>True se l'operazione è andata a buon fine</returns>
        public virtual bool StampaStringa(string testo)
        {
            string riga = this.GetStringaFormattata(testo);
            if (riga.Length > this.NumeroColonne)
            {
                riga = riga.Substring(0, this.NumeroColonne);
            }

            return this.EseguiComando(string.Format("7/1/0/{0}/", riga));
        }

        /// <summary>
        /// Inizio di un documento non fiscale: la stampante lo apre alla prima riga di testo.
        /// </summary>
        public override bool InizioStampaNonFiscale(bool stampaIntestazione)
        {
            return true;
        }

        /// <summary>
        /// Chiude il documento non fiscale.
        /// </summary>
        public override bool FineStampaNonFiscale()
        {
            return this.EseguiComando("8/");
        }

        /// <summary>
        /// Annulla il documento in corso.
        /// </summary>
        public virtual bool AnnullaScontrino()
        {
            return this.EseguiComando("4/");
        }

        #endregion
    }
}
