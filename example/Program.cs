namespace frwStampe.Esempio
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Esempio: uno scontrino con due articoli e un pagamento in contanti su una SF20 in rete (TCP).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Argomento: host:porta della stampante, ad esempio 127.0.0.1:9100.
        /// </summary>
        public static void Main(string[] args)
        {
            StampanteAxonSF20 stampante = new StampanteAxonSF20(args[0], StampanteDriverBase.EnumLingua.Italiano, GestoreStampantiPOS.TipoInterfaccia.EthernetTCP);

            stampante.InizioStampa();
            stampante.StampaRigaArticolo("PANE", 1, 2.50m, 2, 5.00m, string.Empty, 22m, string.Empty);
            stampante.StampaRigaArticolo("LATTE", 2, 1.20m, 1, 1.20m, string.Empty, 10m, string.Empty);
            stampante.StampaPagamento(6.20m, Enumerazioni.TipoPagamento.Contanti, string.Empty, 0m);
            stampante.FineStampa();
            Console.WriteLine("Scontrino n. {0}", stampante.GetNumeroScontrino());

            Dictionary<Enumerazioni.ValoreStampanteFiscale, object> stato = new Dictionary<Enumerazioni.ValoreStampanteFiscale, object>();
            stampante.LeggiStatoFiscale(stato);
            foreach (KeyValuePair<Enumerazioni.ValoreStampanteFiscale, object> valore in stato)
            {
                Console.WriteLine("{0}: {1}", valore.Key, valore.Value);
            }
        }
    }
}
