/*
 * Lets the user pick two .txt files and merge them as Sped Fiscal or Sintegra, depending on a
 * radio button. Each picker button clears its text box, shows a file dialog and writes the chosen
 * file's full path into that box. The confirm button calls one of two merge methods. Each builds a
 * merger from both text box paths, runs its block steps in a fixed order, closes the file and
 * reports success. Any exception shows one generic structure-error message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System.IO;

namespace UnificadorDeArquivosFiscais
{
    /// <summary>
    /// Interação lógica para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void BtnLocalizarArquivo1_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before the dialog opens, so cancelling leaves the box empty instead of
            // keeping the earlier path.
            TxtArquivo1.Text = "";
            var openFileDialog = new OpenFileDialog()
            {
                Title = "Selecione o primeiro arquivo",
                Filter = "Arquivo Format (*.txt)|*.txt",
                FileName = string.Empty,
                FilterIndex = 0,
                InitialDirectory = string.Empty,
                CheckFileExists = true,
                CheckPathExists = true
            };
            // The dialog's return value is ignored; on cancel FileName stays empty and the check
            // below skips the assignment.
            openFileDialog.ShowDialog();
            string FileName = openFileDialog.FileName;
            if (FileName != "")
            {
                TxtArquivo1.Text = System.IO.Path.GetFullPath(FileName);
            }
        }

        /// <summary>
        /// Same flow as the first picker, but the path lands in TxtArquivo2, which both merges pass
        /// as the second constructor argument.
        /// </summary>
        private void BtnLocalizarArquivo2_Click(object sender, RoutedEventArgs e)
        {
            TxtArquivo2.Text = "";
            var openFileDialog = new OpenFileDialog()
            {
                Title = "Selecione o segundo arquivo",
                Filter = "Arquivo Format (*.txt)|*.txt",
                FileName = string.Empty,
                FilterIndex = 0,
                InitialDirectory = string.Empty,
                CheckFileExists = true,
                CheckPathExists = true
            };
            openFileDialog.ShowDialog();
            string FileName = openFileDialog.FileName;
            if (FileName != "")
            {
                TxtArquivo2.Text = System.IO.Path.GetFullPath(FileName);
            }
        }

        private void UnificarArquivosSpedFiscal()
        {
            // Declared outside the try so the catch can reach it; if the constructor itself
            // throws, it stays null and the null-conditional close is skipped.
            UnificarSpedFiscal unificarSpedFiscal = null;
            try
            {
                // The paths are read straight from the text boxes, so an empty box from a
                // cancelled pick is passed unchanged.
                unificarSpedFiscal = new UnificarSpedFiscal(TxtArquivo1.Text, TxtArquivo2.Text);
                //Validação por Blocos
                unificarSpedFiscal.ValidarRegistrosBloco0();
                unificarSpedFiscal.ValidarRegistroBlocoC();
                unificarSpedFiscal.ValidarRegistroBlocoD();
                unificarSpedFiscal.ValidarRegistroBlocoE();
                unificarSpedFiscal.ValidarRegistroBlocoG();
                unificarSpedFiscal.ValidarRegistroBlocoH();
                unificarSpedFiscal.ValidarRegistroBlocoK();
                unificarSpedFiscal.ValidarRegistroBloco1();
                unificarSpedFiscal.ValidarRegistroBloco9();

                // The file is closed before the message. If any block throws, the catch closes it.
                unificarSpedFiscal.FecharConexaoArquivo();
                MessageBox.Show("Sped Fiscal unificado com sucesso!");
            }
            catch (Exception)
            {
                unificarSpedFiscal?.FecharConexaoArquivo();
                // Every exception type gets this same message, so the user cannot tell an
                // unreadable file from a malformed record.
                MessageBox.Show("Existem problemas na estrutura dos arquivos, verifique!");
            }
        }

        private void UnificarArquivosSintegra()
        {
            // Held outside the try for the same reason as the Sped Fiscal merger: the catch closes
            // it only when construction succeeded.
            UnificarSintegra unificarSintegra = null;
            try
            {
                unificarSintegra = new UnificarSintegra(TxtArquivo1.Text, TxtArquivo2.Text);

                // The Sintegra blocks run in order 1, 5, 6, 7, 8 and 9, and they share the same
                // close path as the Sped Fiscal merge.
                unificarSintegra.ValidarBloco1();
                unificarSintegra.ValidarBloco5();
                unificarSintegra.ValidarBloco6();
                unificarSintegra.ValidarBloco7();
                unificarSintegra.ValidarBloco8();
                unificarSintegra.ValidarBloco9();
                unificarSintegra.FecharConexaoArquivo();
                MessageBox.Show("Sintegra unificado com sucesso!");
            }
            catch (Exception)
            {
                unificarSintegra?.FecharConexaoArquivo();
                MessageBox.Show("Existem problemas na estrutura dos arquivos, verifique!");
            }
        }

        /// <summary>
        /// The merge runs synchronously on the UI thread, so the window stops responding until it
        /// finishes.
        /// </summary>
        private void BtnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so both unchecked and null go to the Sintegra branch.
            if (RbxSpedFiscal.IsChecked == true)
            {
                UnificarArquivosSpedFiscal();
            }
            else
            {
                UnificarArquivosSintegra();
            }
        }
    }
}
