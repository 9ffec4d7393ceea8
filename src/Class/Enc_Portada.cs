/*
 * Plain holder for three text values: title, excerpt and media.
 */
using System;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Enc_Portada
    {
        public String title { get; set; }
        public String excerpt { get; set; }
        public String media { get; set; }
    }
}
