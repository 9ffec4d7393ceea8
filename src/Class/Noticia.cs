/*
 * Plain data holder for a news item's title, excerpt and media text.
 */
using System;

namespace Portal_Institucional.Class
{
    public class Noticia
    {
        public String title { get; set;  }

        public String excerpt { get; set; }

        public String media { get; set; }

        public Noticia()
        {
        }
    }
}
