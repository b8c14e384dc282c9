/*
 * Checks UnificarSpedFiscal end to end. Inputs are written to temporary files, every block step
 * runs in MainWindow's order, and the merged file is read back from SPED_FISCAL_Unificado.txt, the
 * suggested name the test SaveFileDialog keeps. The tests cover a full merge with rebuilt totals,
 * the block 0 keys for 0500 and 0600, and the errors for a file without 0000 and for a cancelled
 * save.
 */
namespace UnificadorDeArquivosFiscais.Tests
{
    using System.IO;
    using System.Linq;
    using Xunit;

    public class UnificarSpedFiscalTests
    {
        /// <summary>
        /// The 9001, 9990 and 9999 lines are read but never written, because block 9 is rebuilt
        /// from what the other blocks wrote; that is why Arquivo2 can omit them. 0175 and 0220 are
        /// not level-2 records, so they travel as sub-records of the 0150 and 0200 before them.
        /// </summary>
        private const string Arquivo1 = """
            |0000|017|0|01012024|15012024|EMPRESA|
            |0001|0|
            |0150|F1|FORNECEDOR|
            |0175|01012024|03|ANTIGO|
            |0200|P1|PRODUTO|
            |0220|CX|12|
            |0990|6|
            |C001|0|
            |C100|0|1|F1|55|00|1|10|
            |C170|1|P1|10|
            |C190|000|5102|10|
            |C990|5|
            |E001|0|
            |E100|01012024|15012024|
            |E110|10|
            |E990|4|
            |1001|0|
            |1010|N|N|
            |1990|3|
            |9001|0|
            |9990|2|
            |9999|21|
            """;

        private const string Arquivo2 = """
            |0000|017|0|16012024|31012024|EMPRESA|
            |0001|0|
            |0150|F1|FORNECEDOR NOVO|
            |0175|16012024|03|OUTRO|
            |0150|F2|OUTRO FORNECEDOR|
            |0200|P1|PRODUTO|
            |0220|UN|1|
            |0990|7|
            |C001|0|
            |C100|0|1|F2|55|00|2|20|
            |C170|1|P1|20|
            |C190|000|5102|20|
            |C990|5|
            |E001|0|
            |E100|16012024|31012024|
            |E110|20|
            |E990|4|
            |1001|0|
            |1010|N|N|
            |1990|3|
            """;

        /// <summary>
        /// Faz as chamadas na ordem de MainWindow e devolve as linhas do arquivo unificado.
        /// </summary>
        private static string[] Unificar(string arquivo1, string arquivo2)
        {
            var unificarSpedFiscal = new UnificarSpedFiscal(Gravar(arquivo1), Gravar(arquivo2));
            unificarSpedFiscal.ValidarRegistrosBloco0();
            unificarSpedFiscal.ValidarRegistroBlocoC();
            unificarSpedFiscal.ValidarRegistroBlocoD();
            unificarSpedFiscal.ValidarRegistroBlocoE();
            unificarSpedFiscal.ValidarRegistroBlocoG();
            unificarSpedFiscal.ValidarRegistroBlocoH();
            unificarSpedFiscal.ValidarRegistroBlocoK();
            unificarSpedFiscal.ValidarRegistroBloco1();
            unificarSpedFiscal.ValidarRegistroBloco9();
            // Closing the StreamWriter flushes its buffered lines and releases the file before it
            // is read back.
            unificarSpedFiscal.FecharConexaoArquivo();
            return File.ReadAllLines("SPED_FISCAL_Unificado.txt");
        }

        private static string Gravar(string texto)
        {
            var caminho = Path.GetTempFileName();
            // Raw literals end without a newline, so the added one only terminates the last line.
            // ReadAllLines does not turn it into an empty line, which would have no field 1 for
            // Registro.
            File.WriteAllText(caminho, texto + "\n");
            return caminho;
        }

        [Fact]
        public void UnificaOsDoisArquivosEmUm()
        {
            // The header is file 1's 0000 with file 2's end date, 31012024. F1 and P1 keep file
            // 1's lines with their 0175 and 0220, so 0990 = 7 + 1 = 8. The C100 and E100 lines
            // differ and are all kept, while the identical 1010 lines collapse to one. Empty D, G,
            // H and K get indicator 1 and a 990 count of 2. In block 9, 27 distinct records + 4 =
            // 31, 9990 = 1 + 31 + 2 = 34, and 9999 = 33 + 1 + 31 + 1 + 1 = 67.
            var esperado = """
                |0000|017|0|01012024|31012024|EMPRESA|
                |0001|0|
                |0150|F1|FORNECEDOR|
                |0175|01012024|03|ANTIGO|
                |0150|F2|OUTRO FORNECEDOR|
                |0200|P1|PRODUTO|
                |0220|CX|12|
                |0990|8|
                |C001|0|
                |C100|0|1|F1|55|00|1|10|
                |C170|1|P1|10|
                |C190|000|5102|10|
                |C100|0|1|F2|55|00|2|20|
                |C170|1|P1|20|
                |C190|000|5102|20|
                |C990|8|
                |D001|1|
                |D990|2|
                |E001|0|
                |E100|01012024|15012024|
                |E110|10|
                |E100|16012024|31012024|
                |E110|20|
                |E990|6|
                |G001|1|
                |G990|2|
                |H001|1|
                |H990|2|
                |K001|1|
                |K990|2|
                |1001|0|
                |1010|N|N|
                |1990|3|
                |9001|0|
                |9900|0000|1|
                |9900|0001|1|
                |9900|0150|2|
                |9900|0175|1|
                |9900|0200|1|
                |9900|0220|1|
                |9900|0990|1|
                |9900|C001|1|
                |9900|C100|2|
                |9900|C170|2|
                |9900|C190|2|
                |9900|C990|1|
                |9900|D001|1|
                |9900|D990|1|
                |9900|E001|1|
                |9900|E100|2|
                |9900|E110|2|
                |9900|E990|1|
                |9900|G001|1|
                |9900|G990|1|
                |9900|H001|1|
                |9900|H990|1|
                |9900|K001|1|
                |9900|K990|1|
                |9900|1001|1|
                |9900|1010|1|
                |9900|1990|1|
                |9900|9001|1|
                |9900|9900|31|
                |9900|9990|1|
                |9900|9999|1|
                |9990|34|
                |9999|67|
                """;

            // The expected literal has no trailing newline, so Split gives exactly the 67 lines,
            // compared one by one.
            Assert.Equal(esperado.Split('\n'), Unificar(Arquivo1, Arquivo2));
        }

        [Fact]
        public void NoBloco0ORegistroRepetidoEOQueTemOMesmoCodigo()
        {
            // 0500 is keyed by COD_CTA (field 6) and 0600 by COD_CCUS (field 3), not by field 2.
            var arquivo1 = "|0000|017|0|01012024|15012024|EMPRESA|\n|0001|0|\n" +
                           "|0500|01012024|01|A|1|1.01|CAIXA|\n|0600|01012024|CC1|VENDAS|";
            var arquivo2 = "|0000|017|0|16012024|31012024|EMPRESA|\n|0001|0|\n" +
                           "|0500|01012024|01|A|1|1.02|BANCO|\n|0500|02012024|01|A|1|1.01|OUTRO|\n" +
                           "|0600|01012024|CC2|COMPRAS|\n|0600|02012024|CC1|OUTRO|";

            // Skip(2) drops 0000 and 0001, and TakeWhile stops at 0990, leaving only the merged
            // records.
            var bloco0 = Unificar(arquivo1, arquivo2).Skip(2).TakeWhile(x => !x.StartsWith("|0990|"));

            // CAIXA keys as 0500|1.01, BANCO as 0500|1.02 and OUTRO as 0500|1.01 again, so OUTRO
            // is dropped as the later duplicate; 0600|CC1 likewise drops the second CC1. Keying by
            // field 2, the date, would have merged CAIXA and BANCO. The ordinal sort puts every
            // 0500 before 0600, with file 1 first.
            Assert.Equal(new[]
            {
                "|0500|01012024|01|A|1|1.01|CAIXA|",
                "|0500|01012024|01|A|1|1.02|BANCO|",
                "|0600|01012024|CC1|VENDAS|",
                "|0600|01012024|CC2|COMPRAS|"
            }, bloco0);
        }

        [Fact]
        public void ArquivoQueNaoComecaPeloRegistro0000ESalvarCanceladoSaoErros()
        {
            // Dropping the first line makes the file start at 0001, so LerArquivo throws while the
            // constructor runs, before any output writer exists.
            var semCabecalho = Gravar(Arquivo1.Substring(Arquivo1.IndexOf('\n') + 1));

            Assert.Throws<InvalidDataException>(() => new UnificarSpedFiscal(semCabecalho, Gravar(Arquivo2)));

            // Earlier tests may have left the merged file, so it is deleted for the Exists check
            // to reflect this run only.
            File.Delete("SPED_FISCAL_Unificado.txt");
            // With the dialog answering cancel, _writer stays null and the first Escrever throws
            // NullReferenceException, which ThrowsAny accepts. Cancelar is cleared right away so
            // later dialogs on this thread accept again.
            Microsoft.Win32.SaveFileDialog.Cancelar = true;
            var cancelado = new UnificarSpedFiscal(Gravar(Arquivo1), Gravar(Arquivo2));
            Microsoft.Win32.SaveFileDialog.Cancelar = false;
            Assert.ThrowsAny<System.Exception>(() => cancelado.ValidarRegistrosBloco0());
            Assert.False(File.Exists("SPED_FISCAL_Unificado.txt"));
        }
    }
}
