namespace frwStampe
{
    /// <summary>
    /// Aliquota IVA programmata sulla stampante.
    /// </summary>
    public class IvaDTO
    {
        #region Proprietà

        /// <summary>
        /// Numero dell'aliquota.
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// Percentuale dell'aliquota.
        /// </summary>
        public decimal Percentuale { get; set; }

        #endregion Proprietà
    }
}
