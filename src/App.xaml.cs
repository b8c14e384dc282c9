using System.Windows;

namespace UnificadorDeArquivosFiscais
{
    public partial class App : Application
    {
    }
}
