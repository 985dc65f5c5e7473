// Stand-in della stampante fiscale (il dispositivo), non il suo firmware: stato e comandi Axon
// (campi separati da '/', risposta codice/stato[/dati...]).
namespace frwStampe.Simulatore
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Comandi e stato della famiglia Axon (SF20, EDO+, Helios).
    /// </summary>
    public partial class StampanteSimulata
    {
        #region Costanti e Variabili

        /// <summary>
        /// Risposta durante il periodo di inattività.
        /// </summary>
        private const string Inattivita = "78/78";

        /// <summary>
        /// Codice del modello (a/).
        /// </summary>
        private string mCodiceModello;

        /// <summary>
        /// Stato RT (1 in servizio).
        /// </summary>
        private string mStatoRT = "1";

        /// <summary>
        /// Data di inizio del servizio RT.
        /// </summary>
        private DateTime mDataInizioRT = new DateTime(2025, 1, 1);

        /// <summary>
        /// Numero dell'ultimo scontrino del giorno.
        /// </summary>
        private int mUltimoScontrino;

        /// <summary>
        /// Documenti fiscali del giorno.
        /// </summary>
        private int mDocumentiFiscali;

        /// <summary>
        /// Documenti non fiscali del giorno.
        /// </summary>
        private int mDocumentiNonFiscali;

        /// <summary>
        /// Totali del giorno e gran totale.
        /// </summary>
        private decimal mTotaleGiorno, mTotaleFatture, mTotaleAnnulli, mTotaleResi, mGranTotale;

        /// <summary>
        /// Numero dell'ultima chiusura.
        /// </summary>
        private int mUltimaChiusura;

        /// <summary>
        /// Data dell'ultima chiusura, null se non ce ne sono.
        /// </summary>
        private DateTime? mDataUltimaChiusura;

        /// <summary>
        /// Numero della prossima fattura.
        /// </summary>
        private int mProssimaFattura = 1;

        /// <summary>
        /// Chiusura per cui sono abilitati gli annulli (z/), null per la corrente.
        /// </summary>
        private int? mChiusuraAbilitata;

        /// <summary>
        /// Aliquote IVA.
        /// </summary>
        private string[] mAliquote = { "22.00", "10.00", "5.00", "4.00", "0.00" };

        /// <summary>
        /// Reparti: descrizione, numero IVA, natura.
        /// </summary>
        private string[] mRepartiDescrizione = new string[30], mRepartiIva = new string[30], mRepartiNatura = new string[30];

        /// <summary>
        /// Parametro vendite a zero e parametri del reso per reparto.
        /// </summary>
        private string mVenditeZero = "0", mFlagReso = "000000000";

        /// <summary>
        /// Documento in corso.
        /// </summary>
        private Documento mDocumento;

        /// <summary>
        /// Giornale dei documenti chiusi.
        /// </summary>
        private List<Documento> mGiornale = new List<Documento>();

        /// <summary>
        /// Chiusure giornaliere.
        /// </summary>
        private List<Chiusura> mChiusure = new List<Chiusura>();

        /// <summary>
        /// Risposte in coda per */.
        /// </summary>
        private Queue<string> mCoda = new Queue<string>();

        /// <summary>
        /// Modalità batch e primo codice di errore tenuto.
        /// </summary>
        private bool mBatch;

        /// <summary>
        /// Primo codice di errore della modalità batch.
        /// </summary>
        private string mCodiceBatch = "00";

        /// <summary>
        /// Occupata dopo una chiusura: il comando successivo riceve una volta 1A/01.
        /// </summary>
        private bool mOccupata;

        #endregion

        /// <summary>
        /// Documento aperto o registrato nel giornale.
        /// </summary>
        private class Documento
        {
            /// <summary>
            /// S scontrino, F fattura, N non fiscale, A annullo, R reso, C nota di credito.
            /// </summary>
            public char Tipo;
            public int Chiusura, Numero;
            public DateTime Data;
            public decimal Totale, Pagato;
            public bool Annullato;
            public Documento Origine;
            public List<string> Righe = new List<string>();
        }

        /// <summary>
        /// Chiusura giornaliera: stato 1 in attesa, 0 inviata.
        /// </summary>
        private class Chiusura
        {
            public int Numero;
            public DateTime Data;
            public string Stato;
            public DateTime? Inviata;
        }

        #region Metodi

        /// <summary>
        /// Stato iniziale secondo il modello.
        /// </summary>
        private void InizializzaStato()
        {
            switch (this.mModello)
            {
                case "edoplus":
                    this.Firmware = "EDOPLUS RT 82.3";
                    this.mCodiceModello = "CA";
                    break;
                case "helios":
                    this.Firmware = "HELIOS RT 54.3";
                    this.mCodiceModello = "PD";
                    break;
                default:
                    this.Firmware = "SF20 RT F66.4";
                    this.mCodiceModello = "SF";
                    break;
            }

            for (int i = 0; i < 30; i++)
            {
                this.mRepartiDescrizione[i] = "REPARTO " + (i + 1);
                this.mRepartiIva[i] = "1";
                this.mRepartiNatura[i] = string.Empty;
            }
        }

        /// <summary>
        /// Esegue un comando Axon.
        /// </summary>
        private string EseguiAxon(string comando)
        {
            if (this.mOccupata)
            {
                this.mOccupata = false;
                return "1A/01";
            }

            string risposta = this.EseguiComandoAxon(comando.Split('/'));
            if (this.mBatch && !risposta.StartsWith("00"))
            {
                // In batch l'errore è tenuto e il comando risponde ok
                if (this.mCodiceBatch == "00")
                {
                    this.mCodiceBatch = risposta.Substring(0, 2);
                }

                risposta = Ok();
            }

            return risposta;
        }

        /// <summary>
        /// Esegue un comando Axon già diviso nei suoi campi.
        /// </summary>
        private string EseguiComandoAxon(string[] c)
        {
            switch (c[0])
            {
                case "W":
                    return Ok();
                case "?":
                    return this.Inattivo ? Inattivita : Ok();
                case ",":
                    return this.Parametri(c);
                case "\\":
                    if (Campo(c, 1) == "14")
                    {
                        this.mVenditeZero = Campo(c, 2);
                    }
                    else
                    {
                        this.mFlagReso = c.First(x => x.Length == 9 && x.All(char.IsDigit));
                    }

                    return Ok();
                case "v":
                    return Ok(this.Firmware);
                case "a":
                    return Ok("99123456", string.Empty, this.mCodiceModello);
                case "0":
                    string[] totali = Enumerable.Repeat("0", 19).ToArray();
                    totali[6] = this.mUltimoScontrino.ToString();
                    totali[8] = totali[18] = Importo(this.mTotaleAnnulli);
                    totali[9] = totali[15] = Importo(this.mTotaleResi);
                    totali[11] = Importo(this.mTotaleGiorno);
                    totali[12] = Importo(this.mTotaleFatture);
                    return Ok(totali);
                case "X":
                    return Ok("0", this.mDocumentiFiscali.ToString(), this.mDocumentiNonFiscali.ToString());
                case "i":
                    return Ok(this.mDataUltimaChiusura.HasValue ? this.mDataUltimaChiusura.Value.ToString("ddMMyy") : string.Empty, string.Empty,
                        this.mUltimaChiusura.ToString(), string.Empty, ((long)(this.mGranTotale * 100)).ToString());
                case "e":
                    return Ok(this.mAliquote);
                case "b":
                    Array.Copy(c, 1, this.mAliquote, 0, 5);
                    return Ok();
                case "d":
                case "D":
                    return this.Reparto(c);
                case "7":
                    return this.RigaTesto(c);
                case "8":
                    if (this.mDocumento == null || this.mDocumento.Tipo != 'N')
                    {
                        return Errore("05");
                    }

                    this.Stampa("DOCUMENTO NON FISCALE");
                    this.mDocumento = null;
                    this.mDocumentiNonFiscali++;
                    return Ok();
                case "4":
                    if (this.mDocumento == null)
                    {
                        return Errore("05");
                    }

                    this.Stampa("DOCUMENTO ANNULLATO");
                    this.mDocumento = null;
                    return Ok();
                case "3":
                    return this.RigaVendita(c);
                case "5":
                    return this.Pagamento(c);
                case "J":
                    foreach (string riga in c.Skip(1).Where(x => x.Trim().Length > 0))
                    {
                        this.Stampa(riga.Trim());
                    }

                    return Ok();
                case "I":
                    if (Campo(c, 2) == "1")
                    {
                        int numero;
                        int.TryParse(c[1].Trim(), out numero);
                        this.mProssimaFattura = Math.Max(numero, 1);
                    }
                    else
                    {
                        this.Stampa("C.F./P.IVA " + c[1]);
                    }

                    return Ok();
                case "[":
                    if (Campo(c, 5) != Campo(c, 6).Length.ToString())
                    {
                        return Errore("10");
                    }

                    // The barcode becomes a bracketed text line with the type field and the value,
                    // while the real printer prints the barcode symbol. The only check is that the
                    // length field matches the length of the value.
                    this.Stampa(string.Format("[barcode {0}] {1}", c[4], c[6]));
                    return Ok();
                case "-":
                case "+":
                    return this.ApriAnnulloReso(c);
                case "z":
                    this.mChiusuraAbilitata = int.Parse(c[1]);
                    return Ok(c[1]);
                case "x":
                    return this.ChiusuraGiornaliera();
                case "k":
                    return this.Chiusure(c);
                case "`":
                    DateTime da = Data(c[1]), a = Data(c[2]);
                    this.mCoda.Clear();
                    foreach (Documento documento in this.mGiornale.Where(x => x.Data >= da && x.Data <= a))
                    {
                        foreach (string riga in documento.Righe)
                        {
                            this.mCoda.Enqueue(Ok(riga.Replace('/', '-')));
                        }
                    }

                    return Ok();
                case "*":
                    return this.mCoda.Count > 0 ? this.mCoda.Dequeue() : Errore("52");
                case "q":
                    return this.Comandoq(c);
                default:
                    return Errore("0C");
            }
        }

        /// <summary>
        /// Lettura e scrittura dei parametri (,/n/).
        /// </summary>
        private string Parametri(string[] c)
        {
            switch (Campo(c, 1))
            {
                case "7":
                    return Ok((this.mChiusuraAbilitata ?? this.mUltimaChiusura + 1).ToString(), string.Empty, string.Empty, string.Empty, "0");
                case "10":
                    return Ok(this.mStatoRT, this.mDataInizioRT.ToString("ddMMyyyy"));
                case "12":
                    this.Inattivo = false;
                    return Ok();
                case "13":
                    List<Chiusura> inAttesa = this.mChiusure.FindAll(x => x.Stato == "1");
                    if (Campo(c, 2).Length > 0)
                    {
                        return Ok(inAttesa.Count > 0 ? inAttesa[0].Numero.ToString() : "0", inAttesa.Count.ToString());
                    }

                    foreach (Chiusura chiusura in inAttesa)
                    {
                        chiusura.Stato = "0";
                        chiusura.Inviata = this.Oggi;
                    }

                    return Ok();
                case "14":
                    return Ok(this.mVenditeZero);
                case "15":
                    return Ok(this.mFlagReso.Select(x => x.ToString()).ToArray());
                default:
                    return Errore("0C");
            }
        }

        /// <summary>
        /// Lettura (d/n/) e scrittura (D/n/descr/iva//////natura/) di un reparto.
        /// </summary>
        private string Reparto(string[] c)
        {
            int numero;
            if (!int.TryParse(Campo(c, 1), out numero) || numero < 1 || numero > 30)
            {
                return Errore("0D");
            }

            int i = numero - 1;
            if (c[0] == "D")
            {
                this.mRepartiDescrizione[i] = Campo(c, 2).Trim();
                this.mRepartiIva[i] = Campo(c, 3);
                this.mRepartiNatura[i] = Campo(c, 9);
                return Ok();
            }

            List<string> dati = new List<string> { this.mRepartiDescrizione[i], this.mRepartiIva[i] };
            dati.AddRange(Enumerable.Repeat(string.Empty, 9));
            dati.Add(this.mRepartiNatura[i].Length > 0 ? "N" + this.mRepartiNatura[i] : string.Empty);
            return Ok(dati.ToArray());
        }

        /// <summary>
        /// Riga sul display (7/0/r/testo/) o su carta (7/1/t/testo/); apre un documento non fiscale se non ce n'è uno aperto.
        /// </summary>
        private string RigaTesto(string[] c)
        {
            if (Campo(c, 1) == "0")
            {
                // Display text is only written to the simulator's output with a "[display]" tag,
                // while the real printer shows the text on its customer display. Only the text
                // field is used; the row field is ignored.
                this.Scrivi("[display] " + Campo(c, 3).TrimEnd());
                return Ok();
            }

            if (this.mDocumento == null)
            {
                this.mDocumento = new Documento { Tipo = 'N' };
            }

            switch (Campo(c, 2))
            {
                case "1":
                    // Logo and header codes print a bracketed placeholder line here, while the
                    // real printer prints the stored logo graphic or header lines.
                    this.Stampa("[logo]");
                    break;
                case "20":
                    this.Stampa("[intestazione negozio]");
                    break;
                case "11":
                    this.Stampa("[intestazione carta]");
                    break;
                default:
                    this.Stampa(Campo(c, 3).TrimEnd());
                    break;
            }

            return Ok();
        }

        /// <summary>
        /// Apertura di una fattura (3/F/OPEN/...), riga di vendita (3/S/...) o di reso (3/N/...).
        /// </summary>
        private string RigaVendita(string[] c)
        {
            string tipo = Campo(c, 1);
            if (tipo == "F")
            {
                if (this.mDocumento != null)
                {
                    return Errore("05");
                }

                this.mDocumento = new Documento { Tipo = 'F' };
                this.Stampa("FATTURA N. " + this.mProssimaFattura);
                return Ok();
            }

            if (this.Inattivo)
            {
                return Inattivita;
            }

            bool reso = tipo == "N";
            char aperto = this.mDocumento == null ? ' ' : this.mDocumento.Tipo;
            if (reso ? aperto != 'R' && aperto != 'C' : aperto != ' ' && aperto != 'S' && aperto != 'F')
            {
                return Errore("05");
            }

            int reparto;
            if (!int.TryParse(Campo(c, 6), out reparto) || reparto < 1 || reparto > 30)
            {
                return Errore("0D");
            }

            decimal quantita, prezzo;
            if (!Decimale(Campo(c, 4), out quantita) || !Decimale(Campo(c, 5), out prezzo)
                || quantita <= 0 || prezzo < 0 || (prezzo == 0 && this.mVenditeZero != "1"))
            {
                return Errore("10");
            }

            if (this.mDocumento == null)
            {
                this.mDocumento = new Documento { Tipo = 'S' };
            }

            decimal importo = Math.Round(quantita * prezzo, 2);
            string descrizione = Campo(c, 2).Trim();
            this.Stampa(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###} x {2} {3}{4}",
                descrizione.Length > 0 ? descrizione : this.mRepartiDescrizione[reparto - 1], quantita, Importo(prezzo), reso ? "-" : string.Empty, Importo(importo)));
            if (Campo(c, 3).Trim().Length > 0)
            {
                this.Stampa(c[3].Trim());
            }

            this.mDocumento.Totale += importo;
            return Ok();
        }

        /// <summary>
        /// Pagamento (5/indice/importo/descrizione//x/): chiude lo scontrino o la fattura quando il pagato
        /// raggiunge il totale, un annullo o un reso subito.
        /// </summary>
        private string Pagamento(string[] c)
        {
            if (this.Inattivo)
            {
                return Inattivita;
            }

            decimal importo;
            if (this.mDocumento == null || this.mDocumento.Tipo == 'N')
            {
                return Errore("05");
            }

            if (!Decimale(Campo(c, 2), out importo) || importo < 0)
            {
                return Errore("10");
            }

            this.Stampa(string.Join(" ", new[] { "PAGAMENTO " + c[1], Campo(c, 3).Trim(), Importo(importo) }.Where(x => x.Length > 0)));
            Documento documento = this.mDocumento;
            documento.Pagato += importo;
            if ((documento.Tipo == 'S' || documento.Tipo == 'F') && documento.Pagato < documento.Totale)
            {
                return Ok();
            }

            switch (documento.Tipo)
            {
                case 'F':
                    documento.Numero = this.mProssimaFattura++;
                    this.mTotaleFatture += documento.Totale;
                    break;
                case 'A':
                    documento.Origine.Annullato = true;
                    documento.Totale = documento.Origine.Totale;
                    this.mTotaleAnnulli += documento.Totale;
                    break;
                case 'R':
                case 'C':
                    if (documento.Totale == 0 && documento.Origine != null)
                    {
                        documento.Totale = documento.Origine.Totale;
                    }

                    this.mTotaleResi += documento.Totale;
                    break;
            }

            if (documento.Tipo != 'F')
            {
                documento.Numero = ++this.mUltimoScontrino;
            }

            if (documento.Tipo == 'S' || documento.Tipo == 'F')
            {
                this.mTotaleGiorno += documento.Totale;
                this.mGranTotale += documento.Totale;
            }

            documento.Chiusura = this.mUltimaChiusura + 1;
            documento.Data = this.Oggi.Date;
            this.mDocumentiFiscali++;
            this.Stampa("TOTALE " + Importo(documento.Totale));
            this.Stampa(string.Format("DOCUMENTO N. {0:0000}-{1:0000} {2:ddMMyyyy}", documento.Chiusura, documento.Numero, documento.Data));
            this.mGiornale.Add(documento);
            this.mDocumento = null;
            return Ok();
        }

        /// <summary>
        /// Apre una nota di credito (-/N. n), il reso (-/data/chiusura/numero/) o l'annullo (+/1/data/chiusura/numero/)
        /// di uno scontrino del giornale.
        /// </summary>
        private string ApriAnnulloReso(string[] c)
        {
            if (this.mDocumento != null)
            {
                return Errore("05");
            }

            if (c[0] == "-" && c[1].StartsWith("N. "))
            {
                this.mDocumento = new Documento { Tipo = 'C' };
                this.Stampa("NOTA DI CREDITO " + c[1]);
                return Ok();
            }

            int i = c[0] == "+" ? 2 : 1;
            Documento origine = this.mGiornale.Find(x => x.Tipo == 'S' && x.Data.ToString("ddMMyyyy") == Campo(c, i)
                && x.Chiusura.ToString() == Campo(c, i + 1) && x.Numero.ToString() == Campo(c, i + 2) && !(c[0] == "+" && x.Annullato));
            if (origine == null)
            {
                return Errore("4E");
            }

            this.mDocumento = new Documento { Tipo = c[0] == "+" ? 'A' : 'R', Origine = origine };
            this.Stampa(string.Format("{0} DEL DOCUMENTO N. {1:0000}-{2:0000}", c[0] == "+" ? "ANNULLO" : "RESO", origine.Chiusura, origine.Numero));
            return Ok();
        }

        /// <summary>
        /// Chiusura giornaliera: nuovo numero, totali del giorno a zero, chiusura in attesa di invio se RT.
        /// </summary>
        private string ChiusuraGiornaliera()
        {
            this.mUltimaChiusura++;
            this.mDataUltimaChiusura = this.Oggi.Date;
            this.mChiusure.Add(new Chiusura { Numero = this.mUltimaChiusura, Data = this.Oggi.Date, Stato = this.mStatoRT == "1" ? "1" : "0" });
            this.Stampa(string.Format("CHIUSURA GIORNALIERA N. {0} TOTALE {1}", this.mUltimaChiusura, Importo(this.mTotaleGiorno)));
            this.mUltimoScontrino = this.mDocumentiFiscali = this.mDocumentiNonFiscali = 0;
            this.mTotaleGiorno = this.mTotaleFatture = this.mTotaleAnnulli = this.mTotaleResi = 0;
            this.mChiusuraAbilitata = null;
            this.mOccupata = true;
            return Ok();
        }

        /// <summary>
        /// Chiusure di un giorno (k/ggMMaa/ggMMaa/3/): la prima nella risposta, le altre in coda per */.
        /// </summary>
        private string Chiusure(string[] c)
        {
            DateTime giorno = Data(c[1]);
            List<string> risposte = this.mChiusure.FindAll(x => x.Data == giorno).Select(x => Ok(x.Numero.ToString(), x.Data.ToString("ddMMyy"), x.Stato,
                x.Inviata.HasValue ? x.Inviata.Value.ToString("ddMMyy") : string.Empty)).ToList();
            if (risposte.Count == 0)
            {
                return Errore("52");
            }

            if (risposte.Count == 1)
            {
                return risposte[0];
            }

            this.mCoda = new Queue<string>(risposte.Skip(1));
            return "52" + risposte[0].Substring(2);
        }

        /// <summary>
        /// Cassetto (q/1/) e modalità batch (q/4, q/5, q/6).
        /// </summary>
        private string Comandoq(string[] c)
        {
            switch (Campo(c, 1))
            {
                case "1":
                    // Opening the drawer only writes a text line to the simulator's output, while
                    // the real printer drives the connected cash drawer.
                    this.Scrivi("[cassetto] aperto");
                    return Ok();
                case "4":
                    this.mBatch = true;
                    this.mCodiceBatch = "00";
                    return Ok();
                case "5":
                    this.mBatch = false;
                    return Ok();
                case "6":
                    string[] dati = Enumerable.Repeat("0", 13).ToArray();
                    dati[3] = this.mCodiceBatch;
                    dati[4] = "00";
                    dati[12] = this.mUltimoScontrino.ToString();
                    return Ok(dati);
                default:
                    return Errore("0C");
            }
        }

        /// <summary>
        /// Risposta positiva con i suoi dati.
        /// </summary>
        private static string Ok(params string[] dati)
        {
            return "00/00" + string.Concat(dati.Select(x => "/" + x));
        }

        /// <summary>
        /// Risposta di errore.
        /// </summary>
        private static string Errore(string codice)
        {
            return codice + "/00";
        }

        /// <summary>
        /// Campo i del comando, vuoto se manca.
        /// </summary>
        private static string Campo(string[] c, int i)
        {
            return i < c.Length ? c[i] : string.Empty;
        }

        /// <summary>
        /// Importo con il punto e due decimali.
        /// </summary>
        private static string Importo(decimal importo)
        {
            return importo.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Legge un numero con il punto decimale.
        /// </summary>
        private static bool Decimale(string testo, out decimal valore)
        {
            return decimal.TryParse(testo, NumberStyles.Number, CultureInfo.InvariantCulture, out valore);
        }

        /// <summary>
        /// Legge una data ggMMaa.
        /// </summary>
        private static DateTime Data(string testo)
        {
            return DateTime.ParseExact(testo, "ddMMyy", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
