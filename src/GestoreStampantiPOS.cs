namespace frwStampe
{
    /// <summary>
    /// Gestore delle stampanti POS: definisce i tipi di collegamento con la stampante.
    /// </summary>
    public class GestoreStampantiPOS
    {
        /// <summary>
        /// Tipo di interfaccia con cui si raggiunge la stampante.
        /// </summary>
        public enum TipoInterfaccia
        {
            Seriale,
            EthernetTCP,
            EthernetUDP
        }
    }
}
