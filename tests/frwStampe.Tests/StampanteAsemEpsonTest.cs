namespace frwStampe.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// Test del driver Asem.
    /// </summary>
    public class StampanteAsemEpsonTest
    {
        /// <summary>
        /// La ristampa del DGFE non è gestita: entrambe le forme lo dicono con il messaggio delle risorse.
        /// </summary>
        [Fact]
        public void StampaDGFENonGestita()
        {
            StampanteAsemEpson stampante = new StampanteAsemEpson("/dev/null", StampanteDriverBase.EnumLingua.Italiano);
            string atteso = "Il comando StampaDGFE non è gestito dalla stampante";
            Assert.Equal(atteso, Assert.Throws<NotImplementedException>(() => stampante.StampaDGFE(DateTime.Today, 1, 2)).Message);
            Assert.Equal(atteso, Assert.Throws<NotImplementedException>(() => stampante.StampaDGFE(DateTime.Today, DateTime.Today)).Message);
        }
    }
}
