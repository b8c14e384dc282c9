/*
 * Merges two SINTEGRA fixed-width text files into one output file, chosen through a save dialog
 * when the object is built. Each ValidarBlocoN method re-reads both files and keeps the lines
 * whose first character is that block's digit. It groups them into parent records, attaching any
 * 60A, 60D or 60I lines as children, and passes the list to the per-type writers. Most writers
 * drop repeated lines, keeping the first occurrence with file 1 ahead of file 2, then write the
 * rest and store a count per type. ValidarBloco9 must run after the other blocks because it builds
 * the type 90 summary lines from those counts, and FecharConexaoArquivo must run last.
 */
namespace UnificadorDeArquivosFiscais
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Microsoft.Win32;

    /// <summary>
    /// Holds one merge run: the output writer, the parsed records of the current block and the
    /// per-type counts. The order in which the block methods are called sets the order of records
    /// in the output.
    /// </summary>
    public class UnificarSintegra
    {
        /// <summary>
        /// Lines from _diretorio1 always precede those of _diretorio2 in UnirArquivos, so wherever
        /// only the first matching line is kept, a line from _diretorio1 wins over an equal one
        /// from _diretorio2.
        /// </summary>
        private readonly string _diretorio1;
        private readonly string _diretorio2;
        /// <summary>
        /// Records of the block last parsed by ValidarBloco. It is cleared and refilled on each
        /// call, and the ValidarBlocoN methods pass this same list, not a copy, to the record
        /// writers.
        /// </summary>
        private readonly List<Sintegra> _sintegra = new List<Sintegra>();
        /// <summary>
        /// _writer stays null when the save dialog is cancelled or returns no file name, and any write
        /// then throws.
        /// </summary>
        private readonly StreamWriter _writer;
        /// <summary>
        /// Running count of lines written by the record writers for types 10 through 88; the two
        /// type 90 lines are not added to it.
        /// </summary>
        private int _numeroLinhasBloco;
        /// <summary>
        /// Set by ValidarRegistro10 as 8-character strings taken from the two type 10 lines.
        /// </summary>
        private string _dataInicial;
        private string _dataFinal;

        /// <summary>
        /// Two-character record types whose line starts a new parent record in ValidarBloco; type
        /// 60 and 61 variants are matched by their first three characters there instead.
        /// </summary>
        private readonly List<string> _registrosPai =
            new List<string>
            {
                "10",
                "11",
                "50",
                "51",
                "53",
                "54",
                "70",
                "74",
                "75",
                "88",
                "90",
                "99"
            };

        /// <summary>
        /// Lines written per record type, keyed by type code ("60" holds 60M lines plus their
        /// children). ValidarRegistro90 reads it. Because Dictionary.Add throws on an existing key,
        /// each record writer can run only once per instance.
        /// </summary>
        private readonly Dictionary<string, int> _linhasRegistros = new Dictionary<string, int>();

        public UnificarSintegra(string diretorio1, string diretorio2)
        {
            // The dialog opens during construction, so building the object waits on the user's
            // choice of output file.
            var diretorioSalvarArquivo = new SaveFileDialog
            {
                Title = @"Salvar Arquivo",
                Filter = @"Formato do arquivo (*.txt)|*.txt",
                FileName = @"SINTEGRA_Unificado.txt",
                FilterIndex = 0,
                InitialDirectory = string.Empty,
                CheckPathExists = true
            };
            // A cancelled dialog gives no file name, so no file is created.
            var diretorio = diretorioSalvarArquivo.ShowDialog() == true ? diretorioSalvarArquivo.FileName : "";

            string caminho = null;

            if (diretorio != "")
            {
                caminho = Path.GetFullPath(diretorio);
            }

            // append is false, so an existing file at that path is truncated. Encoding.Default is
            // the same encoding LerArquivo reads with.
            if (caminho != null) _writer = new StreamWriter(caminho, false, Encoding.Default);
            _diretorio1 = diretorio1;
            _diretorio2 = diretorio2;
        }

        public void FecharConexaoArquivo()
        {
            // Closing flushes the writer's buffered lines to disk, so call it after
            // ValidarRegistro90; before that, written lines may not yet be in the file. It does
            // nothing when no file was chosen.
            _writer?.Close();
        }

        /// <summary>
        /// Lê todas as informações do arquivo
        /// </summary>
        /// <param name="diretorio"></param>
        private List<string> LerArquivo(string diretorio)
        {
            var arquivo = new List<string>();
            var read = new StreamReader(diretorio, Encoding.Default);
            // ReadLine strips the line terminator and returns null at end of file, which ends the
            // loop; empty lines are kept as empty strings.
            while (read.ReadLine() is string stringArquivo)
            {
                arquivo.Add(stringArquivo);
            }
            read.Close();
            return arquivo;
        }

        /// <summary>
        /// Une arquivos SINTEGRA para poder juntar separar as informações.
        /// </summary>
        public List<string> UnirArquivos()
        {
            // Every block method calls this, so both files are read again on each ValidarBloco
            // call. File 1's lines come before file 2's, which the record writers rely on when
            // they keep the first line of a type.
            var arquivoUnificado = new List<string>();
            arquivoUnificado.AddRange(LerArquivo(_diretorio1));
            arquivoUnificado.AddRange(LerArquivo(_diretorio2));
            return arquivoUnificado;
        }

        private string ParteLinha(string linha, int posicao, int tamanho)
        {
            // Throws ArgumentOutOfRangeException when the line is shorter than posicao + tamanho.
            // Every line read here needs at least as many characters as the largest offset read
            // from it, for example 123 for the end date of type 10.
            return linha.Substring(posicao, tamanho);
        }

        public string ParteLinhaPorCampo(string linha, int posicao)
        {
            // Returns the text from posicao up to the next '|' or the end of the line; for "12|34"
            // and posicao 1 the result is "2".
            var valor = linha.Substring(posicao).Split('|');
            return valor[0];
        }

        private string PrimeiroRegistro(List<Sintegra> linha)
        {
            // Throws ArgumentOutOfRangeException on an empty list, so every writer that calls it
            // needs at least one line of its type in the block.
            return linha[0].Pai;
        }

        /// <summary>
        /// Separa os blocos, mantendo na lista apenas se forem os blocos desejados.
        /// </summary>
        /// <param name="bloco"></param>
        public void ValidarBloco(string bloco)
        {
            var arquivoUnificado = UnirArquivos();
            // Keeps only lines whose first character is the block digit, in file order. An empty
            // line throws here because ParteLinha reads one character.
            var linhasBloco = arquivoUnificado.Where(x => ParteLinha(x, 0, 1) == bloco).ToList();
            // The holder starts with Pai null. Child lines that come before the first parent
            // attach to it and are lost, because a holder with a null Pai is never added.
            var sintegraAux = new Sintegra();
            // Clearing drops the previous block's records, so the record writers only ever see the
            // current block.
            _sintegra.Clear();
            var numeroLinha = 0;
            foreach (var linha in linhasBloco)
            {
                // A parent line closes the current holder, adding it to _sintegra if it has a
                // parent, and opens a new one. Every line in the block needs at least three
                // characters for these checks.
                if (_registrosPai.Contains(ParteLinha(linha, 0, 2)) ||
                    linha.Substring(0, 3).Contains("60M") ||
                    linha.Substring(0, 3).Contains("60R") ||
                    linha.Substring(0, 3).Contains("61") ||
                    linha.Substring(0, 3).Contains("61R"))
                {
                    if (sintegraAux.Pai != null)
                    {
                        _sintegra.Add(sintegraAux);
                    }

                    sintegraAux = new Sintegra { Pai = linha };
                }

                // Lines of types 60A, 60D and 60I become children of the most recent parent. Lines
                // matching neither test are skipped and leave the grouping unchanged.
                if (linha.Substring(0, 3).Contains("60A") ||
                    linha.Substring(0, 3).Contains("60D") ||
                    linha.Substring(0, 3).Contains("60I"))
                {
                    var sintegraFilho = new SintegraFilho { Filho = linha };

                    if (sintegraFilho.Filho != null)
                    {
                        sintegraAux.Filhos.Add(sintegraFilho);
                    }
                }

                numeroLinha++;
                if (linhasBloco.Count == numeroLinha)
                {
                    if (sintegraAux.Pai != null)
                    {
                        _sintegra.Add(sintegraAux);
                    }
                }
            }
        }

        public void ValidarBloco1()
        {
            ValidarBloco("1");
            var unificarSintegra = _sintegra;
            ValidarRegistro10(unificarSintegra);
            ValidarRegistro11(unificarSintegra);
        }

        public void ValidarBloco5()
        {
            ValidarBloco("5");
            var unificarSintegra = _sintegra;
            // The writers run in this order, so the output holds all 50 lines, then the 51, 53 and
            // 54 lines.
            ValidarRegistro50(unificarSintegra);
            ValidarRegistro51(unificarSintegra);
            ValidarRegistro53(unificarSintegra);
            ValidarRegistro54(unificarSintegra);
        }

        public void ValidarBloco6()
        {
            ValidarBloco("6");
            var unificarSintegra = _sintegra;
            ValidarRegistro60M(unificarSintegra);
            ValidarRegistro60R(unificarSintegra);
            ValidarRegistro61(unificarSintegra);
            ValidarRegistro61R(unificarSintegra);
        }

        public void ValidarBloco7()
        {
            ValidarBloco("7");
            var unificarSintegra = _sintegra;
            ValidarRegistro70(unificarSintegra);
            ValidarRegistro74(unificarSintegra);
            ValidarRegistro75(unificarSintegra);
        }

        public void ValidarBloco8()
        {
            ValidarBloco("8");
            var unificarSintegra = _sintegra;
            ValidarRegistro88(unificarSintegra);
        }

        public void ValidarBloco9()
        {
            ValidarBloco("9");
            var unificarSintegra = _sintegra;
            // Block 9 must run after the others, because ValidarRegistro90 reads the counts the
            // earlier writers stored.
            ValidarRegistro90(unificarSintegra);
        }

        public void ValidarRegistro10(List<Sintegra> linhas)
        {
            // Needs at least two type 10 lines in the merged input, or the index [1] throws. With
            // one line from each file, [0] is file 1's line and [1] is file 2's.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "10").ToList();

            _dataInicial = linhasProcessar[0].Pai.Substring(107, 8);
            _dataFinal = linhasProcessar[1].Pai.Substring(115, 8);

            var linha = PrimeiroRegistro(linhasProcessar);
            // Only the end-date field at offset 115 takes the new end date; the start date stays.
            var linhaReplace = linha.Remove(115, 8).Insert(115, _dataFinal);
            _writer.WriteLine(linhaReplace);
            _numeroLinhasBloco++;
            // Counted as one line, since only the first type 10 line is written.
            _linhasRegistros.Add("10", 1);
        }

        public void ValidarRegistro11(List<Sintegra> linhas)
        {
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "11").ToList();
            // Only the first type 11 line is written, from the earliest file that has one; all
            // other type 11 lines are discarded.
            _writer.WriteLine(PrimeiroRegistro(linhasProcessar));
            _numeroLinhasBloco++;
            _linhasRegistros.Add("11", 1);
        }

        public void ValidarRegistro50(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // GroupBy on the whole line keeps the first of each set of identical lines, in order
            // of first appearance, so a record present in both files is written once. Example:
            // file 1 has A, B and file 2 has B, C, so A, B, C are written and 3 is stored.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "50").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
                numeroLinhas++;
            }
            // A type with no lines stores 0, which ValidarRegistro90 writes as 00000000.
            _linhasRegistros.Add("50", numeroLinhas);
        }

        public void ValidarRegistro51(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "51").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
                numeroLinhas++;
            }
            _linhasRegistros.Add("51", numeroLinhas);
        }

        public void ValidarRegistro53(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "53").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
                numeroLinhas++;
            }
            _linhasRegistros.Add("53", numeroLinhas);
        }

        public void ValidarRegistro54(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "54").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
                numeroLinhas++;
            }
            _linhasRegistros.Add("54", numeroLinhas);
        }

        public void ValidarRegistro60M(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // 60M lines are sorted by the 11 characters at offset 4 before repeats are dropped.
            // OrderBy is stable, so among equal keys file 1's line comes first. For a repeated 60M
            // line, only the first holder's children are written; the later holder's children are
            // dropped even if they differ.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 3) == "60M").OrderBy(x => ParteLinha(x.Pai, 4, 11)).GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
                numeroLinhas++;
                // Children are written right after their parent and are counted under "60" too, so
                // a 60M with three children adds 4 to the count.
                foreach (var linhaFilho in linha.Filhos)
                {
                    numeroLinhas++;
                    _writer.WriteLine(linhaFilho.Filho);
                    _numeroLinhasBloco++;
                }
            }
            _linhasRegistros.Add("60", numeroLinhas);
        }

        public void ValidarRegistro60R(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // 60R lines keep their input order. Their count is stored under its own key and added
            // to the "60" total in ValidarRegistro90.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 3) == "60R").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("60R", numeroLinhas);
        }

        public void ValidarRegistro61(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // The three-character check keeps 61R lines out, since they also begin with "61".
            // ValidarRegistro61R writes those, and the two counts are summed into the 61 field of
            // the type 90 line.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "61" && ParteLinha(x.Pai, 0, 3) != "61R").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("61", numeroLinhas);
        }

        public void ValidarRegistro61R(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 3) == "61R").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("61R", numeroLinhas);
        }

        public void ValidarRegistro70(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "70").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("70", numeroLinhas);
        }

        public void ValidarRegistro74(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // Type 74 is deduplicated by the product code (14 characters at offset 10), not by the
            // whole line. When two lines share that code, only the first in input order is kept,
            // even if the other fields differ.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "74").GroupBy(x => x.Pai.Substring(10, 14))
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("74", numeroLinhas);
        }

        public void ValidarRegistro75(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;
            // Type 75 is deduplicated on its first 32 characters (type, both dates and the product
            // code), trimmed. Later lines with the same leading part are dropped.
            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "75").GroupBy(x => x.Pai.Substring(0, 32).Trim())
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("75", numeroLinhas);
        }

        public void ValidarRegistro88(List<Sintegra> linhas)
        {
            var numeroLinhas = 0;

            var linhasProcessar = linhas.Where(x => ParteLinha(x.Pai, 0, 2) == "88").GroupBy(x => x.Pai)
                .Select(x => x.FirstOrDefault()).ToList();
            foreach (var linha in linhasProcessar)
            {
                numeroLinhas++;
                _writer.WriteLine(linha.Pai);
                _numeroLinhasBloco++;
            }
            _linhasRegistros.Add("88", numeroLinhas);
        }

        /// <summary>
        /// Método de validação do Registro bloco 9. Deve ser o ultimo a ser chamado
        /// </summary>
        /// <param name="linhas"></param>
        public void ValidarRegistro90(List<Sintegra> linhas)
        {
            // The first 90 line is the 30-character prefix of the block's first line followed by
            // pairs of type code and 8-digit count. Each count is also added to contador.
            string quantidade;
            int contador = 0;

            #region Tipo 50

            // FirstOrDefault gives 0 for a type with no stored count, so a missing type appears as
            // 00000000 instead of failing. PadLeft never truncates, so a count over eight digits
            // widens the field.
            quantidade = Convert.ToString(
                _linhasRegistros.Where(x => x.Key == "50").Select(x => x.Value).FirstOrDefault());
            contador += Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            // Needs at least one block 9 line of 30 or more characters. The prefix comes from the
            // first one, which is file 1's when file 1 has one.
            var linha90 = PrimeiroRegistro(linhas).Substring(0, 30);
            linha90 = linha90 + "50" + quantidade;
            #endregion

            #region Tipo 51

            quantidade = Convert.ToString(
                _linhasRegistros.Where(x => x.Key == "51").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "51" + quantidade;

            #endregion

            #region Tipo 53

            quantidade = Convert.ToString(_linhasRegistros.Where(x => x.Key == "53").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "53" + quantidade;
            #endregion

            #region Tipo 54

            quantidade = Convert.ToString(
                _linhasRegistros.Where(x => x.Key == "54").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "54" + quantidade;
            #endregion

            #region Tipo 60

            // The two integers are summed before conversion, so 60M lines with their children and
            // 60R lines share one field; for example 5 and 2 give 00000007.
            quantidade = Convert.ToString(
                _linhasRegistros.Where(x => x.Key == "60").Select(x => x.Value).FirstOrDefault()
                + _linhasRegistros.Where(x => x.Key == "60R").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "60" + quantidade;
            #endregion

            #region Tipo 61

            // As with type 60, 61 and 61R counts are added together before padding, so both appear
            // in a single 61 field.
            quantidade = Convert.ToString(
                _linhasRegistros.Where(x => x.Key == "61").Select(x => x.Value).FirstOrDefault()
                + _linhasRegistros.Where(x => x.Key == "61R").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "61" + quantidade;
            #endregion

            #region Tipo 70

            quantidade = Convert.ToString(_linhasRegistros.Where(x => x.Key == "70").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "70" + quantidade;
            #endregion

            #region Tipo 75

            quantidade = Convert.ToString(_linhasRegistros.Where(x => x.Key == "75").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            linha90 = linha90 + "75" + quantidade;
            #endregion

            #region Tipo 74

            quantidade = Convert.ToString(_linhasRegistros.Where(x => x.Key == "74").Select(x => x.Value).FirstOrDefault());
            contador = contador + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            // The trailing "2", the number of type 90 lines, is right-aligned, padded to width 6
            // here and width 76 on the 99 line, to fill the line's fixed width.
            var quantidadeRegistros90 = "2";
            linha90 = linha90 + "74" + quantidade + quantidadeRegistros90.PadLeft(6);

            _writer.WriteLine(linha90);
            #endregion

            // The 99 total is the sum of all counts on the first line plus a fixed 4, then the 88
            // count; the 10 and 11 counts are not part of contador. Example: 50=3, 54=10, 60=4 and
            // no others give contador 17 and quantTotal 21, and with 88=2 the field reads
            // 00000023.
            var quantTotal = contador + 4;

            #region Tipo 88

            quantidade = Convert.ToString(_linhasRegistros.Where(x => x.Key == "88").Select(x => x.Value)
                .FirstOrDefault());
            quantTotal = quantTotal + Convert.ToInt32(quantidade);
            quantidade = quantidade.PadLeft(8, '0');
            // linha90 is rebuilt from scratch for the second summary line.
            linha90 = PrimeiroRegistro(linhas).Substring(0, 30) + "88" + quantidade;

            #endregion

            // Both summary lines come out 126 characters long. The first is a 30-character prefix,
            // nine 10-character pairs and 6 characters; the second is 30, two pairs and 76.
            linha90 = linha90 + "99" + quantTotal.ToString().PadLeft(8, '0') + quantidadeRegistros90.PadLeft(76);

            // Neither 90 line is counted in _numeroLinhasBloco or in _linhasRegistros.
            _writer.WriteLine(linha90);
        }
    }
}
