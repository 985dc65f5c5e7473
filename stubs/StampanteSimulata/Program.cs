// Stand-in della stampante fiscale (il dispositivo), non il suo firmware: avvio da riga di comando.
namespace frwStampe.Simulatore
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Avvia la stampante simulata sui collegamenti richiesti.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Opzioni: --modello sf20|edoplus|helios|asem, --tcp PORTA, --udp PORTA, --seriale PERCORSO,
        /// --firmware TESTO, --inattivo.
        /// </summary>
        public static int Main(string[] args)
        {
            // Reads --modello in a first pass so that the simulated printer is built before the
            // other options act on it, then starts each requested TCP, UDP or serial link and
            // blocks forever; if no link is started, it prints the usage line and returns 1.
            string modello = "sf20";
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--modello")
                {
                    modello = args[i + 1];
                }
            }

            StampanteSimulata stampante = new StampanteSimulata(modello);
            bool avviata = false;
            for (int i = 0; i < args.Length; i++)
            {
                string valore = i + 1 < args.Length ? args[i + 1] : string.Empty;
                switch (args[i])
                {
                    case "--tcp":
                        Console.WriteLine("TCP 127.0.0.1:{0}", stampante.AvviaTcp(int.Parse(valore, CultureInfo.InvariantCulture)));
                        avviata = true;
                        break;
                    case "--udp":
                        Console.WriteLine("UDP 127.0.0.1:{0}", stampante.AvviaUdp(int.Parse(valore, CultureInfo.InvariantCulture)));
                        avviata = true;
                        break;
                    case "--seriale":
                        stampante.AvviaSeriale(valore);
                        Console.WriteLine("Seriale {0}", valore);
                        avviata = true;
                        break;
                    case "--firmware":
                        stampante.Firmware = valore;
                        break;
                    case "--inattivo":
                        stampante.Inattivo = true;
                        break;
                }
            }

            if (!avviata)
            {
                Console.Error.WriteLine("Uso: StampanteSimulata [--modello sf20|edoplus|helios|asem] [--tcp PORTA] [--udp PORTA] [--seriale PERCORSO] [--firmware TESTO] [--inattivo]");
                return 1;
            }

            Console.WriteLine("Stampante simulata {0}{1}", modello, modello == "asem" ? string.Empty : ", firmware " + stampante.Firmware);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
