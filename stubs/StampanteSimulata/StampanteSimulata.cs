// Stand-in della stampante fiscale (il dispositivo), non il suo firmware: riceve i comandi dei driver
// su TCP, UDP o seriale, tiene lo stato (contatori, totali, documenti, giornale, chiusure) e stampa
// su stdout la carta ("| ...") e il display ("[display] ...").
namespace frwStampe.Simulatore
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Stampante fiscale simulata, in ascolto solo su 127.0.0.1.
    /// </summary>
    public partial class StampanteSimulata
    {
        #region Costanti e Variabili

        /// <summary>
        /// Inizio di un frame.
        /// </summary>
        private const char STX = '\u0002';

        /// <summary>
        /// Fine di un frame.
        /// </summary>
        private const char ETX = '\u0003';

        /// <summary>
        /// Blocco che protegge lo stato.
        /// </summary>
        private readonly object mBlocco = new object();

        /// <summary>
        /// Modello simulato: sf20, edoplus, helios o asem.
        /// </summary>
        private string mModello;

        /// <summary>
        /// Ascolto TCP.
        /// </summary>
        private TcpListener mListenerTcp;

        /// <summary>
        /// Socket UDP.
        /// </summary>
        private UdpClient mClientUdp;

        /// <summary>
        /// Porta seriale.
        /// </summary>
        private SerialPort mPortaSeriale;

        /// <summary>
        /// Falso dopo Ferma.
        /// </summary>
        private volatile bool mAttiva = true;

        #endregion

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="modello">sf20, edoplus, helios o asem</param>
        public StampanteSimulata(string modello = "sf20")
        {
            this.mModello = modello;
            this.Carta = new List<string>();
            this.Oggi = DateTime.Today;
            this.InizializzaStato();
        }

        #region Proprietà

        /// <summary>
        /// Righe stampate su carta e sul display, nell'ordine.
        /// </summary>
        public IList<string> Carta { get; private set; }

        /// <summary>
        /// Testo della versione firmware.
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// Se il registratore è nel periodo di inattività.
        /// </summary>
        public bool Inattivo { get; set; }

        /// <summary>
        /// Data dell'orologio della stampante.
        /// </summary>
        public DateTime Oggi { get; set; }

        #endregion

        #region Metodi

        /// <summary>
        /// Avvia l'ascolto TCP.
        /// </summary>
        /// <param name="porta">Porta, 0 per una porta libera</param>
        /// <returns>La porta in ascolto</returns>
        public int AvviaTcp(int porta)
        {
            this.mListenerTcp = new TcpListener(IPAddress.Loopback, porta);
            this.mListenerTcp.Start();
            this.Avvia(() =>
            {
                while (this.mAttiva)
                {
                    TcpClient client = this.mListenerTcp.AcceptTcpClient();
                    this.Avvia(() => this.ServiClientTcp(client));
                }
            });
            return ((IPEndPoint)this.mListenerTcp.LocalEndpoint).Port;
        }

        /// <summary>
        /// Avvia l'ascolto UDP: ogni datagramma è un frame.
        /// </summary>
        /// <param name="porta">Porta, 0 per una porta libera</param>
        /// <returns>La porta in ascolto</returns>
        public int AvviaUdp(int porta)
        {
            this.mClientUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, porta));
            this.Avvia(() =>
            {
                while (this.mAttiva)
                {
                    IPEndPoint mittente = null;
                    byte[] dati = this.mClientUdp.Receive(ref mittente);
                    foreach (string comando in EstraiComandi(dati, dati.Length, new StringBuilder()))
                    {
                        byte[] risposta = this.Rispondi(comando);
                        this.mClientUdp.Send(risposta, risposta.Length, mittente);
                    }
                }
            });
            return ((IPEndPoint)this.mClientUdp.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// Avvia l'ascolto su una porta seriale (un capo di una coppia di pty di socat).
        /// </summary>
        /// <param name="percorso">Percorso della porta</param>
        public void AvviaSeriale(string percorso)
        {
            this.mPortaSeriale = new SerialPort(percorso, 9600, Parity.None, 8, StopBits.One);
            this.mPortaSeriale.ReadTimeout = 200;
            this.mPortaSeriale.Open();
            this.Avvia(() =>
            {
                StringBuilder frame = new StringBuilder();
                byte[] buffer = new byte[4096];
                while (this.mAttiva)
                {
                    int letti;
                    try
                    {
                        letti = this.mPortaSeriale.Read(buffer, 0, buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                        continue;
                    }

                    foreach (string comando in EstraiComandi(buffer, letti, frame))
                    {
                        byte[] risposta = this.Rispondi(comando);
                        this.mPortaSeriale.Write(risposta, 0, risposta.Length);
                    }
                }
            });
        }

        /// <summary>
        /// Ferma l'ascolto su tutti i collegamenti.
        /// </summary>
        public void Ferma()
        {
            this.mAttiva = false;
            if (this.mListenerTcp != null)
            {
                this.mListenerTcp.Stop();
            }

            if (this.mClientUdp != null)
            {
                this.mClientUdp.Close();
            }

            if (this.mPortaSeriale != null)
            {
                this.mPortaSeriale.Close();
            }
        }

        /// <summary>
        /// Esegue un ciclo di ascolto in un thread di sfondo; un collegamento chiuso lo termina.
        /// </summary>
        private void Avvia(Action ciclo)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    ciclo();
                }
                catch (Exception)
                {
                    // collegamento chiuso
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Serve un client TCP fino alla sua chiusura.
        /// </summary>
        private void ServiClientTcp(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StringBuilder frame = new StringBuilder();
                byte[] buffer = new byte[4096];
                int letti;
                while ((letti = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (string comando in EstraiComandi(buffer, letti, frame))
                    {
                        byte[] risposta = this.Rispondi(comando);
                        stream.Write(risposta, 0, risposta.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Estrae i comandi completi (tra STX ed ETX) dai byte ricevuti; i byte fuori da un frame (ACK) sono scartati.
        /// </summary>
        /// <param name="dati">Byte ricevuti</param>
        /// <param name="quanti">Numero di byte validi</param>
        /// <param name="frame">Frame in corso, conservato tra una lettura e l'altra</param>
        private static List<string> EstraiComandi(byte[] dati, int quanti, StringBuilder frame)
        {
            List<string> comandi = new List<string>();
            for (int i = 0; i < quanti; i++)
            {
                char c = (char)dati[i];
                if (c == STX)
                {
                    frame.Clear().Append(c);
                }
                else if (frame.Length > 0)
                {
                    if (c == ETX)
                    {
                        comandi.Add(frame.ToString(1, frame.Length - 1));
                        frame.Clear();
                    }
                    else
                    {
                        frame.Append(c);
                    }
                }
            }

            return comandi;
        }

        /// <summary>
        /// Esegue un comando e restituisce il frame di risposta.
        /// </summary>
        private byte[] Rispondi(string comando)
        {
            string risposta;
            lock (this.mBlocco)
            {
                try
                {
                    risposta = this.mModello == "asem" ? this.EseguiEpson(comando) : this.EseguiAxon(comando);
                }
                catch (Exception)
                {
                    // campi mancanti o non validi: comando sconosciuto
                    risposta = "0C/00";
                }
            }

            return Encoding.ASCII.GetBytes(STX + risposta + ETX);
        }

        /// <summary>
        /// Stampa una riga su carta; la riga entra anche nel documento in corso.
        /// </summary>
        private void Stampa(string testo)
        {
            this.Scrivi("| " + testo);
            if (this.mDocumento != null)
            {
                this.mDocumento.Righe.Add(testo);
            }
        }

        /// <summary>
        /// Scrive una riga sulla console e la aggiunge a Carta.
        /// </summary>
        private void Scrivi(string riga)
        {
            this.Carta.Add(riga);
            Console.WriteLine(riga);
        }

        /// <summary>
        /// Esegue un comando Epson: codice di 4 cifre, operatore di 2 e dati.
        /// </summary>
        private string EseguiEpson(string comando)
        {
            string dati = comando.Length > 6 ? comando.Substring(6) : string.Empty;
            switch (comando.Substring(0, Math.Min(4, comando.Length)))
            {
                case "1062":
                    // "0" + 16 caratteri + "01"
                    this.Scrivi("[display] " + dati.Substring(1, dati.Length - 3).TrimEnd());
                    break;
                case "1078":
                    // tipo (5 vuota, 6 testo), riga, "01", testo
                    this.Stampa(dati[0] == '5' ? string.Empty : dati.Substring(5).TrimEnd());
                    break;
                case "1079":
                    this.Stampa(dati.TrimEnd());
                    break;
                case "1074":
                    if (int.Parse(dati.Substring(2, 2)) != dati.Length - 4)
                    {
                        return "10";
                    }

                    this.Stampa(string.Format("[barcode {0}] {1}", dati.Substring(0, 2), dati.Substring(4)));
                    break;
                case "1084":
                    // descrizione di 38, importo in centesimi di 9 cifre, indice, sottoindice, "1"
                    this.Stampa(string.Format("{0} {1} [{2}/{3}]", dati.Substring(0, 38).Trim(), Importo(decimal.Parse(dati.Substring(38, 9)) / 100), dati[47], dati.Substring(48, 2)));
                    break;
                case "1089":
                    this.Stampa("FATTURA N. " + dati);
                    break;
                default:
                    return "0C";
            }

            return "00";
        }

        #endregion
    }
}
