namespace frwStampe
{
    using System.Collections.Generic;

    /// <summary>
    /// Reparto programmato sulla stampante.
    /// </summary>
    public class RepartoDTO
    {
        #region Proprietà

        /// <summary>
        /// Numero del reparto.
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// Descrizione del reparto.
        /// </summary>
        public string Descrizione { get; set; }

        /// <summary>
        /// Numero dell'aliquota IVA del reparto.
        /// </summary>
        public int NumeroIva { get; set; }

        /// <summary>
        /// Valori aggiuntivi del reparto (ad esempio la natura).
        /// </summary>
        public Dictionary<string, object> Valori { get; set; } = new Dictionary<string, object>();

        #endregion Proprietà
    }
}
