/*
 * Holds a parent string and an integer position with a list of child records, which starts empty.
 */
using System.Collections.Generic;

namespace UnificadorDeArquivosFiscais
{
    //primeira linha de cada arquivo
    public class SpedFiscal
    {
        public string Pai;
        public int posicao;
        public List<SpedFiscalFilho> Filhos = new List<SpedFiscalFilho>();
    }
}
