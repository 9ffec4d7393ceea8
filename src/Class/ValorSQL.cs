using System.Globalization;

namespace Portal_Institucional.Class
{
    internal static class ValorSQL
    {
        //Regresa el valor solo si es un numero; de lo contrario regresa vacio para que la consulta falle
        public static string Numero(string valor)
        {
            decimal numero;
            // Invariant culture, so "1.5" passes, while "1,5", thousands separators and exponents
            // fail; the original text is returned unchanged.
            if (valor != null && decimal.TryParse(valor, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out numero))
            {
                return valor;
            }
            return "";
        }

        //Escapa las comillas simples de un valor que va entre comillas
        public static string Texto(string valor)
        {
            // Null comes back as null; "it's" becomes "it''s".
            return valor == null ? valor : valor.Replace("'", "''");
        }
    }
}
