namespace frwStampe.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// EDO+ e Helios: funzioni secondo il modello e il firmware.
    /// </summary>
    public class ModelliTest
    {
        /// <summary>
        /// EDO+ 82.3 e Helios 54.3 gestiscono le vendite a zero e l'invio delle chiusure, Helios 54.1 no; 32 colonne.
        /// </summary>
        [Theory]
        [InlineData("edoplus", "EDOPLUS RT 82.3", true)]
        [InlineData("helios", "HELIOS RT 54.3", true)]
        [InlineData("helios", "HELIOS RT 54.1", false)]
        public void FunzioniDelFirmware(string modello, string firmware, bool gestite)
        {
            using (Banco banco = new Banco(modello, firmware))
            {
                StampanteAxonEdoplus stampante = banco.Driver<StampanteAxonEdoplus>();
                Assert.Equal(32, stampante.NumeroColonne);
                Assert.Equal(new object[] { gestite, false }, stampante.InizializzaParametri(new object[] { true, true }));
                Assert.Equal(gestite, stampante.IsGestisceRigheVenditaZero);
                if (gestite)
                {
                    Assert.True(stampante.InviaChiusurePendenti());
                }
                else
                {
                    Assert.Throws<Exception>(() => stampante.InviaChiusurePendenti());
                }
            }
        }
    }
}
