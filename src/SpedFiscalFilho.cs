using System.Collections.Generic;

namespace UnificadorDeArquivosFiscais
{
    //primeira linha em diante dos arquivo
    public class SpedFiscalFilho
    {
        public string Filho;
        /// <summary>
        /// Starts empty, so a record without sub-records still has a usable list.
        /// </summary>
        public List<string> SubFilhos = new List<string>();
    }
}
