/*
 * Holds one person's name and medical service text, filled row by row from a query.
 */
namespace Portal_Institucional.Class
{
    public class Derechohabiente_Sm
    {
        public string Nombre { get; set; }
        public string Servicio { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Derechohabiente_Sm()
        {
        }
    }
}
