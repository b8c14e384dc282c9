namespace UnificadorDeArquivosFiscais
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Microsoft.Win32;

    public class UnificarSpedFiscal
    {
        private readonly List<SpedFiscal> _spedFiscal = new List<SpedFiscal>();
        /// <summary>
        /// _writer stays null when the save dialog is cancelled or returns no file name, and any write
        /// then throws.
        /// </summary>
        private readonly StreamWriter _writer;
        private int _numeroLinhasBloco;

        /// <summary>
        /// O registro de cada linha escrita, na ordem em que foi escrita; o bloco 9 conta por ele
        /// as linhas de cada registro e as do arquivo.
        /// </summary>
        private readonly List<string> _registrosEscritos = new List<string>();

        /// <summary>
        /// Registros de nível 2, em ordem de leiaute. Cada um, e cada abertura e encerramento de
        /// bloco, começa um SpedFiscalFilho; as demais linhas são SubFilhos do anterior.
        /// </summary>
        private readonly List<string> _registrosFilho =
            new List<string>
            {
                "0002", "0005", "0015", "0100", "0150", "0190", "0200", "0300", "0400", "0450", "0460", "0500", "0600",
                "C100", "C300", "C350", "C400", "C495", "C500", "C600", "C700", "C800", "C860",
                "D100", "D300", "D350", "D400", "D500", "D600", "D695", "D700", "D750",
                "E100", "E200", "E300", "E500",
                "G110",
                "H005",
                "K010", "K100",
                "1010", "1100", "1200", "1250", "1300", "1350", "1390", "1400", "1500", "1600", "1601", "1700",
                "1800", "1900", "1960", "1970", "1980"
            };

        public UnificarSpedFiscal(string diretorio1, string diretorio2)
        {
            var diretorioSalvarArquivo = new SaveFileDialog
            {
                Title = @"Salvar Arquivo",
                Filter = @"Formato do arquivo (*.txt)|*.txt",
                FileName = @"SPED_FISCAL_Unificado.txt",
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

            // Both files are read before the merged file is created, so a bad file leaves no
            // empty file behind and an input chosen as the output is read before it is overwritten.
            _spedFiscal.Add(LerArquivo(diretorio1, 1));
            _spedFiscal.Add(LerArquivo(diretorio2, 2));
            if (caminho != null) _writer = new StreamWriter(caminho, false, Encoding.Default);
        }

        /// <summary>
        /// Call this after all blocks are written so the buffered output is flushed to the file.
        /// </summary>
        public void FecharConexaoArquivo()
        {
            _writer?.Close();
        }

        /// <summary>
        /// Lê o arquivo e separa o registro 0000 (Pai) dos registros de nível 1 e 2 (Filhos).
        /// </summary>
        /// <param name="diretorio"></param>
        /// <param name="posicao">1 para o primeiro arquivo, 2 para o segundo</param>
        private SpedFiscal LerArquivo(string diretorio, int posicao)
        {
            var linhas = File.ReadAllLines(diretorio, Encoding.Default);
            if (Registro(linhas[0]) != "0000")
            {
                throw new InvalidDataException("O arquivo não começa pelo registro 0000: " + diretorio);
            }

            var spedFiscal = new SpedFiscal { Pai = linhas[0], posicao = posicao };
            foreach (var linha in linhas.Skip(1))
            {
                var registro = Registro(linha);
                if (registro.EndsWith("001") || registro.EndsWith("990") || _registrosFilho.Contains(registro))
                {
                    spedFiscal.Filhos.Add(new SpedFiscalFilho { Filho = linha });
                }
                else
                {
                    // A sub-record before any record of level 1 or 2 has no owner, and Last throws.
                    spedFiscal.Filhos.Last().SubFilhos.Add(linha);
                }
            }
            return spedFiscal;
        }

        private string Registro(string linha)
        {
            return linha.Split('|')[1];
        }

        /// <summary>
        /// Dois registros do bloco 0 são o mesmo quando têm o mesmo código cadastrado; nos demais
        /// blocos, quando as linhas são iguais.
        /// </summary>
        private string Chave(string linha, string bloco)
        {
            if (bloco != "0") return linha;
            var campos = linha.Split('|');
            var campo = campos[1] == "0500" ? 6 : campos[1] == "0600" ? 3 : 2;
            return campos[1] + "|" + campos[campo];
        }

        private void Escrever(string linha)
        {
            _writer.WriteLine(linha);
            _registrosEscritos.Add(Registro(linha));
            _numeroLinhasBloco++;
        }

        /// <summary>
        /// Escreve o bloco com os registros dos dois arquivos, em ordem de registro e, no mesmo
        /// registro, os do primeiro arquivo antes; um registro repetido fica só com o primeiro.
        /// </summary>
        /// <param name="bloco"></param>
        private void ValidarBloco(string bloco)
        {
            var filhos = _spedFiscal.SelectMany(x => x.Filhos)
                .Where(x => Registro(x.Filho).Substring(0, 1) == bloco &&
                            Registro(x.Filho) != bloco + "001" && Registro(x.Filho) != bloco + "990")
                .OrderBy(x => Registro(x.Filho), StringComparer.Ordinal)
                .GroupBy(x => Chave(x.Filho, bloco))
                .Select(x => x.First()).ToList();

            Escrever("|" + bloco + "001|" + (filhos.Count > 0 ? "0" : "1") + "|");
            foreach (var filho in filhos)
            {
                Escrever(filho.Filho);
                filho.SubFilhos.ForEach(Escrever);
            }
            // The closing line counts itself, and in block 0 also the 0000 written before 0001.
            Escrever("|" + bloco + "990|" + (_numeroLinhasBloco + 1) + "|");
            _numeroLinhasBloco = 0;
        }

        public void ValidarRegistrosBloco0()
        {
            // The header is the first file's 0000 with the second file's end date (DT_FIN).
            var cabecalho = _spedFiscal[0].Pai.Split('|');
            cabecalho[5] = _spedFiscal[1].Pai.Split('|')[5];
            Escrever(string.Join("|", cabecalho));
            ValidarBloco("0");
        }

        public void ValidarRegistroBlocoC()
        {
            ValidarBloco("C");
        }

        public void ValidarRegistroBlocoD()
        {
            ValidarBloco("D");
        }

        public void ValidarRegistroBlocoE()
        {
            ValidarBloco("E");
        }

        public void ValidarRegistroBlocoG()
        {
            ValidarBloco("G");
        }

        public void ValidarRegistroBlocoH()
        {
            ValidarBloco("H");
        }

        public void ValidarRegistroBlocoK()
        {
            ValidarBloco("K");
        }

        public void ValidarRegistroBloco1()
        {
            ValidarBloco("1");
        }

        /// <summary>
        /// Método de validação do bloco 9. Deve ser o ultimo a ser chamado: conta as linhas de
        /// cada registro escrito pelos outros blocos.
        /// </summary>
        public void ValidarRegistroBloco9()
        {
            // GroupBy keeps the order in which each record was first written.
            var registros9900 = _registrosEscritos.GroupBy(x => x)
                .Select(x => "|9900|" + x.Key + "|" + x.Count() + "|").ToList();
            // The 9900 lines for 9001, 9900, 9990 and 9999 make four more.
            var quantidade9900 = registros9900.Count + 4;
            registros9900.Add("|9900|9001|1|");
            registros9900.Add("|9900|9900|" + quantidade9900 + "|");
            registros9900.Add("|9900|9990|1|");
            registros9900.Add("|9900|9999|1|");

            Escrever("|9001|0|");
            registros9900.ForEach(Escrever);
            // 9990 counts itself and the 9999 that follows it.
            Escrever("|9990|" + (_numeroLinhasBloco + 2) + "|");
            Escrever("|9999|" + (_registrosEscritos.Count + 1) + "|");
        }
    }
}
