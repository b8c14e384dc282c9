/*
 * Holds one parent string with a list of child entries; the list starts empty, so items can be
 * added at once.
 */
using System.Collections.Generic;



namespace UnificadorDeArquivosFiscais
{
    public class Sintegra
    {
        public string Pai;
        public List<SintegraFilho> Filhos = new List<SintegraFilho>();
    }

    public class SintegraFilho
    {
        public string Filho;
    }
}
