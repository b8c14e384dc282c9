/*
 * Checks UnificarSintegra end to end. Each test writes fixed-width input lines to temporary files
 * and runs every block step in MainWindow's order. It then reads the merged lines back from
 * SINTEGRA_Unificado.txt, the suggested name that the test SaveFileDialog leaves unchanged. One
 * test checks merged content and order; the other checks header dates, near-equal 74 and 75 lines,
 * an empty input path and a cancelled save.
 */
namespace UnificadorDeArquivosFiscais.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class UnificarSintegraTests
    {
        // Tipo, CNPJ e inscrição estadual: os 30 primeiros caracteres dos registros 90.
        private const string Prefixo90 = "9011222333000181110042490114  ";

        /// <summary>
        /// Registro 10 com as datas inicial (posição 107) e final (posição 115) do arquivo.
        /// </summary>
        private static string Registro10(string dataInicial, string dataFinal)
        {
            // Padding the start to 107 characters puts the two 8-digit dates at 107 and 115, and
            // the last three characters bring the line to exactly 126.
            return Linha("1011222333000181110042490114  EMPRESA".PadRight(107) + dataInicial + dataFinal + "331");
        }

        private static string Linha(string texto)
        {
            // Every record is 126 characters wide, so short test texts are padded with spaces; a
            // longer text is left as it is.
            return texto.PadRight(126);
        }

        /// <summary>
        /// Faz as chamadas na ordem de MainWindow e devolve as linhas do arquivo unificado.
        /// </summary>
        private static string[] Unificar(string[] arquivo1, string[] arquivo2)
        {
            // The output is read only after FecharConexaoArquivo has run.
            var unificarSintegra = new UnificarSintegra(Gravar(arquivo1), Gravar(arquivo2));
            unificarSintegra.ValidarBloco1();
            unificarSintegra.ValidarBloco5();
            unificarSintegra.ValidarBloco6();
            unificarSintegra.ValidarBloco7();
            unificarSintegra.ValidarBloco8();
            unificarSintegra.ValidarBloco9();
            unificarSintegra.FecharConexaoArquivo();
            return File.ReadAllLines("SINTEGRA_Unificado.txt");
        }

        private static string Gravar(string[] linhas)
        {
            var caminho = Path.GetTempFileName();
            File.WriteAllLines(caminho, linhas);
            return caminho;
        }

        [Fact]
        public void UnificaOsDoisArquivosEmUm()
        {
            // Only this file has 54, 61-without-R, 74, 75 and 88 lines.
            var arquivo1 = new[]
            {
                Registro10("20240101", "20240115"), Linha("11RUA A"), Linha("50NOTA 1"), Linha("54NOTA 1 ITEM 1"),
                Linha("60M20240105ECF1"), Linha("60A20240105ECF1 T01"), Linha("61  20240105"), Linha("61R012024P1"),
                Linha("7420240131000000000012340"), Linha("75202401012024013100000000001234"), Linha("88X"),
                Linha(Prefixo90 + "50")
            };
            // This file repeats the first file's "50NOTA 1" line and brings its own 11, 60M/60A
            // and 61R lines.
            var arquivo2 = new[]
            {
                Registro10("20240116", "20240131"), Linha("11RUA B"), Linha("50NOTA 1"), Linha("50NOTA 2"),
                Linha("60M20240120ECF1"), Linha("60A20240120ECF1 T01"), Linha("61R012024P2"), Linha(Prefixo90 + "50")
            };

            // The start date comes from the first header and the end date from the second. Only
            // the first 11 line is kept, the repeated 50 line appears once, and lines are grouped
            // by record type with file 1 before file 2. Each 60M stays right before its 60A, which
            // a plain text sort would reverse. Both new 90 lines, replacing the inputs' ones, are
            // 30 + 96 = 126 characters long.
            var esperado = new[]
            {
                Registro10("20240101", "20240131"), Linha("11RUA A"), Linha("50NOTA 1"), Linha("50NOTA 2"),
                Linha("54NOTA 1 ITEM 1"), Linha("60M20240105ECF1"), Linha("60A20240105ECF1 T01"),
                Linha("60M20240120ECF1"), Linha("60A20240120ECF1 T01"), Linha("61  20240105"),
                Linha("61R012024P1"), Linha("61R012024P2"), Linha("7420240131000000000012340"),
                Linha("75202401012024013100000000001234"), Linha("88X"),
                Prefixo90 + "50000000025100000000530000000054000000016000000004" +
                "6100000003700000000075000000017400000001" + "2".PadLeft(6),
                Prefixo90 + "8800000001" + "9900000017" + "2".PadLeft(76)
            };

            Assert.Equal(esperado, Unificar(arquivo1, arquivo2));
        }

        [Fact]
        public void DatasIguaisCodigosQueDiferemNoFimCaminhoVazioESalvarCancelado()
        {
            var arquivo1 = new[]
            {
                Registro10("20240101", "20240101"), Linha("11RUA A"),
                Linha("7420240131000000000012340"), Linha("7420240131000000000012350"),
                Linha("75202401012024013100000000001234"), Linha("75202401012024013100000000001235"),
                Linha(Prefixo90 + "50")
            };
            var arquivo2 = new[] { Registro10("20240102", "20240131"), Linha("11RUA B"), Linha(Prefixo90 + "50") };

            var linhas = Unificar(arquivo1, arquivo2);

            Assert.Equal(Registro10("20240101", "20240131"), linhas[0]);
            // The two 74 lines and the two 75 lines differ only in their last character, and all
            // four are expected, in the first file's order.
            Assert.Equal(arquivo1.Skip(2).Take(4), linhas.Skip(2).Take(4));

            // MainWindow mostra sua mensagem para qualquer exceção.
            var unificarSintegra = new UnificarSintegra(Gravar(arquivo1), "");
            // The constructor is expected to return with an empty second path; the exception is
            // expected only once ValidarBloco1 runs.
            Assert.ThrowsAny<Exception>(() => unificarSintegra.ValidarBloco1());
            unificarSintegra.FecharConexaoArquivo();

            // Cancelar o diálogo de salvar não grava o nome sugerido.
            File.Delete("SINTEGRA_Unificado.txt");
            // The first half of this test wrote the merged file, so it was deleted first and the
            // Exists check reflects only the cancelled run. Cancelar is per thread and is cleared
            // right after the constructor, so later dialogs on this thread answer as accepted.
            Microsoft.Win32.SaveFileDialog.Cancelar = true;
            var cancelado = new UnificarSintegra(Gravar(arquivo1), Gravar(arquivo2));
            Microsoft.Win32.SaveFileDialog.Cancelar = false;
            Assert.ThrowsAny<Exception>(() => cancelado.ValidarBloco1());
            Assert.False(File.Exists("SINTEGRA_Unificado.txt"));
        }
    }
}
