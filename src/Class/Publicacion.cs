/*
 * Holds a publication entry as six independent text properties, titulo through autor.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Publicacion
    {
		public string titulo { get; set; }
		public string subtitulo { get; set; }
		public string url { get; set; }
		public string imagen { get; set; }
		public string formato { get; set; }
        public string autor { get; set; }
    }
}
