namespace frwStampe
{
    /// <summary>
    /// Enumerazioni comuni ai driver delle stampanti fiscali.
    /// </summary>
    public static class Enumerazioni
    {
        /// <summary>
        /// Tipi di codice a barre stampabili.
        /// </summary>
        public enum EnumCodiciABarre
        {
            EAN8,
            EAN13,
            CODE39
        }

        /// <summary>
        /// Tipi di pagamento.
        /// </summary>
        public enum TipoPagamento
        {
            Nessuno,
            Contanti,
            Assegno,
            BuonoPasto,
            CartaDiCredito,
            Bancomat,
            Sospeso
        }

        /// <summary>
        /// Valori leggibili dallo stato fiscale della stampante.
        /// </summary>
        public enum ValoreStampanteFiscale
        {
            TotaleGiorno,
            TotaleGiornoFatture,
            TotaleAnnulli,
            TotaleResi,
            GranTotale,
            NumScontriniFiscali,
            NumScontriniNonFiscali,
            NumAzzeramenti,
            NumeroChiusuraGiornalieraCorrente,
            DataUltimaChiusura,
            MatricolaFiscale,
            StatoMemoriaFiscale,
            VersioneFirmware
        }

        /// <summary>
        /// Stato della memoria fiscale.
        /// </summary>
        public enum StatoMemoriaFiscale
        {
            OK,
            Pieno
        }

        /// <summary>
        /// Valori leggibili dallo stato del registratore telematico.
        /// </summary>
        public enum ValoreRT
        {
            IsRT,
            StatoRT,
            DataInizioRT,
            NumeroFilePendenti,
            DataPrimoFilePendente
        }

        /// <summary>
        /// Stato del registratore telematico.
        /// </summary>
        public enum StatoRT
        {
            Attivato,
            InServizio,
            Disattivato,
            Dismesso
        }

        /// <summary>
        /// Stato riepilogativo del registratore telematico.
        /// </summary>
        public enum StatoRiepilogativoRT
        {
            NonDisponibile,
            OK,
            Warning,
            Errore
        }

        /// <summary>
        /// Stato dell'invio di una chiusura telematica.
        /// </summary>
        public enum StatoChiusuraTelematica
        {
            NonDisponibile,
            Inviata,
            Attesa,
            Esportata
        }
    }
}
