namespace frwStampe
{
    /// <summary>
    /// Stampante fiscale con protocollo Epson: codice di 4 cifre, operatore e dati.
    /// </summary>
    public class StampanteEpson : StampanteDriverBase
    {
        #region Costanti e Variabili

        /// <summary>
        /// Operatore dei comandi.
        /// </summary>
        protected string SOperatore = "01";

        #endregion

        /// <summary>
        /// Costruttore della classe.
        /// </summary>
        /// <param name="nome">Nome della stampante.</param>
        /// <param name="lingua">Lingua in cui stabilire le comunicazioni.</param>
        public StampanteEpson(string nome, EnumLingua lingua)
            : base(nome, lingua)
        {
        }

        #region Metodi

        /// <summary>
        /// Stampa una riga di testo come descrizione aggiuntiva dell'articolo.
        /// </summary>
        /// <param name="descrizione">Testo da stampare.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaDescrizioneAggiuntivaArticolo(string descrizione)
        {
            string testo = this.GetStringaFormattata(descrizione).PadRight(this.NumeroColonne).Substring(0, this.NumeroColonne);
            return this.EseguiComando("1079" + this.SOperatore + testo, false);
        }

        /// <summary>
        /// Stampa il barcode.
        /// </summary>
        /// <param name="valore">Valore del barcode.</param>
        /// <param name="tipoCodice">Tipo di barcode da stampare.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        public override bool StampaBarcode(string valore, Enumerazioni.EnumCodiciABarre tipoCodice)
        {
            string codice = "69";
            if (tipoCodice == Enumerazioni.EnumCodiciABarre.EAN13)
            {
                codice = "67";
            }
            else if (tipoCodice == Enumerazioni.EnumCodiciABarre.EAN8)
            {
                codice = "68";
            }

            return this.EseguiComando("1074" + this.SOperatore + codice + valore.Length.ToString("00") + valore, false);
        }

        #endregion
    }
}
