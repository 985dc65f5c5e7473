namespace frwStampe
{
    using System;

    /// <summary>
    /// Chiusura giornaliera telematica con il suo stato di invio.
    /// </summary>
    public class ChiusuraTelematicaDTO
    {
        #region Proprietà

        /// <summary>
        /// Numero della chiusura.
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// Data della chiusura.
        /// </summary>
        public DateTime Data { get; set; }

        /// <summary>
        /// Stato dell'invio.
        /// </summary>
        public Enumerazioni.StatoChiusuraTelematica Stato { get; set; }

        /// <summary>
        /// Data di trasmissione.
        /// </summary>
        public DateTime DataTrasmissione { get; set; }

        #endregion Proprietà
    }
}
