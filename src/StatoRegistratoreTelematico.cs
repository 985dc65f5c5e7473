namespace frwStampe
{
    using System;

    /// <summary>
    /// Stato riepilogativo del registratore telematico.
    /// </summary>
    public class StatoRegistratoreTelematico
    {
        #region Proprietà

        /// <summary>
        /// Stato riepilogativo.
        /// </summary>
        public Enumerazioni.StatoRiepilogativoRT StatoRiepilogativo { get; set; }

        /// <summary>
        /// Messaggio che descrive lo stato.
        /// </summary>
        public string Messaggio { get; set; }

        /// <summary>
        /// Numero di file delle chiusure in attesa di invio.
        /// </summary>
        public int NumeroFilePendenti { get; set; }

        /// <summary>
        /// Data del primo file in attesa di invio.
        /// </summary>
        public DateTime? DataPrimoFilePendente { get; set; }

        #endregion Proprietà
    }
}
