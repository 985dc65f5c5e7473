namespace frwStampe.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Programmazione di aliquote, reparti e parametri.
    /// </summary>
    public class ProgrammazioneTest
    {
        /// <summary>
        /// Aliquote e reparti scritti sono riletti (la natura compresa); i parametri sul 66.4 sono impostati e riletti
        /// dalla stampante anche dopo una lettura.
        /// </summary>
        [Fact]
        public void AliquoteRepartiParametri()
        {
            using (Banco banco = new Banco())
            {
                StampanteAxonSF20 stampante = banco.Driver<StampanteAxonSF20>();
                stampante.ScriviAliquote(new List<IvaDTO> { new IvaDTO { Numero = 1, Percentuale = 22m }, new IvaDTO { Numero = 2, Percentuale = 4m } });
                Assert.Equal(new[] { 22m, 4m, 0m, 0m, 0m }, stampante.LeggiAliquote().Select(x => x.Percentuale));

                RepartoDTO reparto = new RepartoDTO { Numero = 3, Descrizione = "FRUTTA", NumeroIva = 2 };
                reparto.Valori.Add("natura", "N2");
                stampante.ScriviReparti(new List<RepartoDTO> { reparto });
                RepartoDTO letto = stampante.LeggiReparti(3).Last();
                Assert.Equal("FRUTTA", letto.Descrizione);
                Assert.Equal(2, letto.NumeroIva);
                Assert.Equal("N2", letto.Valori["natura"]);

                Assert.False(stampante.IsGestisceRigheVenditaZero);
                Assert.Equal(new object[] { true, true }, stampante.InizializzaParametri(new object[] { true, true }));
            }
        }
    }
}
