/*
 * Builds HTML snippets and delimited strings for a web service from records returned by database
 * helper classes, covering contact cards, service-account contact details with social links,
 * enrollment schedules and remaining ticket counts. Each public method creates its own helper,
 * fetches a list, then either concatenates the records into markup or packs them into an
 * '&'-separated string. The two contact methods pack the record fields into one string, split it
 * back into an array and HTML-encode that array with CodificarHtml before using fixed positions.
 * No state is kept between calls.
 */
namespace Portal_Institucional
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    // NOTA: puede usar el comando "Rename" del menú "Refactorizar" para cambiar el nombre de clase "Service" en el código, en svc y en el archivo de configuración.
    // NOTE: para iniciar el Cliente de prueba WCF para probar este servicio, seleccione Service.svc o Service.svc.cs en el Explorador de soluciones e inicie la depuración.
    public partial class Service : IService
    {
        /// <summary>
        /// Returns one HTML paragraph for the contact matching id, or an empty string when the
        /// query returns no rows. Only positions 0 to 10 of the split array are read, and these are
        /// the first record's fields.
        /// </summary>
        public string Contacto(string id)
        {
            string salida = "";
            string datos_concat_ur = "";
            List<Class.Contacto> Datos_contacto = new List<Class.Contacto>();
            Class.ContactoBD Contacto_ = new Class.ContactoBD();
            // Whatever the helper returns replaces the empty list created above; the loop and the
            // Count check below assume the result is not null.
            Datos_contacto = Contacto_.Obtener_Contacto(id);
            // The encoded id itself, not the record's Ext field, is what appears in the class
            // attributes and after "ext." in the phone line.
            string ext = WebUtility.HtmlEncode(id);
            // Each record adds eleven fields, each followed by '&', in this order: unit
            // description, prefix, name, two surnames, email, phone, extension, address,
            // neighbourhood and city. After splitting, the first record's fields sit at indices 0
            // to 10.
            foreach (Class.Contacto c in Datos_contacto)
            {
                datos_concat_ur += c.Desc_ur;
                datos_concat_ur += "&";
                datos_concat_ur += c.Prefijo;
                datos_concat_ur += "&";
                datos_concat_ur += c.Nombre;
                datos_concat_ur += "&";
                datos_concat_ur += c.AP;
                datos_concat_ur += "&";
                datos_concat_ur += c.AM;
                datos_concat_ur += "&";
                datos_concat_ur += c.Correo;
                datos_concat_ur += "&";
                datos_concat_ur += c.Tel;
                datos_concat_ur += "&";
                datos_concat_ur += c.Ext;
                datos_concat_ur += "&";
                datos_concat_ur += c.Direccion;
                datos_concat_ur += "&";
                datos_concat_ur += c.Colonia;
                datos_concat_ur += "&";
                // City code "8" and "9" map to fixed city names; any other value, including an
                // empty or null one, falls through to the default city.
                if (c.Ciudad == "8")
                {
                    datos_concat_ur += "Nuevo Casas Grandes";
                }
                else if (c.Ciudad == "9")
                {
                    datos_concat_ur += "Ciudad Cuauhtémoc";
                }
                else
                    datos_concat_ur += "Ciudad Juárez";
                datos_concat_ur += "&";
            }
            // This check comes after the loop, but with no rows the loop has appended nothing, so
            // the empty result is returned before the array indexing below could fail.
            if (Datos_contacto.Count == 0)
            {
                return salida;
            }
            // The positions rely on no field containing '&'; such a field would add an extra
            // element and shift every later index.
            string[] tel_ext = datos_concat_ur.Split('&');
            // Encoding runs after the split because encoding the whole string first would turn the
            // separators into "&amp;" entities and break the split.
            CodificarHtml(tel_ext);
            //Se le asigna el numero de telefono que viene en la cadena que se formo
            string tel = tel_ext[6];

            //Si el direccion del numero de telefono es mayor a 7 significa que si tiene numero de telefono distinto de vacio y solo se le hacen unos sustring
            if (tel.Length > 7)
            {
                // Drops the first three characters of the stored phone. For example, "1234567890"
                // (length 10) becomes "4567890", which is then shown after the fixed "+52 (656)"
                // prefix.
                tel = tel.Substring(3, tel.Length - 3);
                // Index 0 is the unit description, 10 the city name, and 1 to 4 the prefix, name
                // and surnames.
                salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>En " + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                // Index 5 is the email, used both as the mailto target and as the link text. Index
                // 7, the record's own extension, is not used in this method.
                salida += "<a class='" + ext + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br><label class='" + ext + "' style='margin-bottom: 0;'>+52 (656) " + tel + ", ext. " + ext + "</label><br>";
                salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                salida += "</p>";

            }
            //Si el telefono no tiene numero se le asigna el telefono general
            else if (tel.Length < 2)
            {
                // A phone of length 0 or 1 is replaced by the fixed general numbers, and the same
                // markup as the other branches is then emitted.
                tel = "555 0100, 555 0101, 555 0102";
                salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>En " + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                salida += "<a class='" + ext + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br><label class='" + ext + "' style='margin-bottom: 0;'>+52 (656) " + tel + ", ext. " + ext + "</label><br>";
                salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                salida += "</p>";
            }
            else
            {
                // A phone of 2 to 7 characters is printed unchanged, without the three-character
                // trim.
                salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>En " + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                salida += "<a class='" + ext + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br><label class='" + ext + "' style='margin-bottom: 0;'>+52 (656) " + tel + ", ext. " + ext + "</label><br>";
                salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                salida += "</p>";
            }

            return salida;
        }
        /// <summary>
        /// Works like Contacto but looks the contact up by name. The city label carries its own "En
        /// " prefix, the phone prefix depends on the city code, and the extension is shown only
        /// when it is not "0". Returns an empty string when no rows come back.
        /// </summary>
        public string Contacto_nombre(string nombre)
        {
            string salida = "";
            string datos_concat_ur = "";
            // Holds the city code of the most recently processed record: "", "8" or "9". It is the
            // only variable assigned these three values, so exactly one of the three branches
            // under tel.Length > 7 runs.
            string ciudad_new = "";
            List<Class.Contacto_nombre> Datos_contacto = new List<Class.Contacto_nombre>();
            Class.Contacto_nombreBD Contacto_nombre_ = new Class.Contacto_nombreBD();
            Datos_contacto = Contacto_nombre_.Obtener_Contacto_nombre(nombre);
            // The fields are packed in the same eleven-field layout as in Contacto, so indices 0
            // to 10 after the split belong to the first record.
            foreach (Class.Contacto_nombre c in Datos_contacto)
            {
                datos_concat_ur += c.Desc_ur;
                datos_concat_ur += "&";
                datos_concat_ur += c.Prefijo;
                datos_concat_ur += "&";
                datos_concat_ur += c.Nombre;
                datos_concat_ur += "&";
                datos_concat_ur += c.AP;
                datos_concat_ur += "&";
                datos_concat_ur += c.AM;
                datos_concat_ur += "&";
                datos_concat_ur += c.Correo;
                datos_concat_ur += "&";
                datos_concat_ur += c.Tel;
                datos_concat_ur += "&";
                datos_concat_ur += c.Ext;
                datos_concat_ur += "&";
                datos_concat_ur += c.Direccion;
                datos_concat_ur += "&";
                datos_concat_ur += c.Colonia;
                datos_concat_ur += "&";
                // Extension "9750" forces city code "8" by writing to the record object itself,
                // before the city is resolved.
                if (c.Ext == "9750") 
                {
                    c.Ciudad = "8";
                }
                // In this method the city label includes "En ", unlike Contacto, where that word
                // sits in the markup.
                if (c.Ciudad == "8")
                {
                    datos_concat_ur += "En Nuevo Casas Grandes";
                    ciudad_new = "8";
                }
                else if (c.Ciudad == "9")
                {
                    datos_concat_ur += "En Ciudad Cuauhtémoc";
                    ciudad_new = "9";
                }
                else if (c.Ciudad == "")
                {
                    // An empty city code appends no label, so index 10 becomes an empty string.
                    // ciudad_new keeps its earlier value, which is "" for the first record.
                    datos_concat_ur = datos_concat_ur ?? "";
                }
                else
                {
                    datos_concat_ur += "En Ciudad Juárez";
                    ciudad_new = "";
                }
                datos_concat_ur += "&";
            }
            // With no rows the loop has appended nothing, so returning here keeps the fixed
            // indexing below from running.
            if (Datos_contacto.Count == 0)
            {
                return salida;
            }
            // The same reasoning as in Contacto applies: the split comes before encoding, and no
            // field may contain '&' or the fixed indices shift.
            string[] tel_ext = datos_concat_ur.Split('&');
            CodificarHtml(tel_ext);
            string tel = tel_ext[6];
            // The three length branches follow Contacto: more than 7 characters trims three
            // leading characters, fewer than 2 uses the general numbers, and anything else is
            // printed as is.
            if (tel.Length > 7)
            {
                // ciudad_new "" uses the "+52 (656)" prefix, "8" uses "(636)" and "9" uses
                // "(625)". Because these are separate ifs rather than else-ifs, each branch trims
                // tel on its own; only one of them can match.
                if (ciudad_new == "")
                {
                    tel = tel.Substring(3, tel.Length - 3);
                    salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>" + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                    // An extension of exactly "0" is treated as having no extension: the phone
                    // line ends after the number, and the link's class becomes "0".
                    if (tel_ext[7] == "0")
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + "<br>";
                    }
                    else
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + ", ext. <span id='ext'>" + tel_ext[7] + "</span><br>";
                    }
                    salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                    salida += "</p>";
                }
                if (ciudad_new == "8")
                {
                    // Same trim as the default-city branch; for example, "1234567890" becomes
                    // "4567890" before the "(636)" prefix is added.
                    tel = tel.Substring(3, tel.Length - 3);
                    salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>" + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                    if (tel_ext[7] == "0")
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (636) " + tel + "<br>";
                    }
                    else
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (636) " + tel + ", ext. <span id='ext'>" + tel_ext[7] + "</span><br>";
                    }
                    salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                    salida += "</p>";
                }
                if (ciudad_new == "9")
                {
                    // For city code "9" the same trim is applied, and the number is shown after
                    // the "(625)" prefix.
                    tel = tel.Substring(3, tel.Length - 3);
                    salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>" + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                    if (tel_ext[7] == "0")
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (625) " + tel + "<br>";
                    }
                    else
                    {
                        salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (625) " + tel + ", ext. <span id='ext'>" + tel_ext[7] + "</span><br>";
                    }
                    salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                    salida += "</p>";
                }
            }
            else if (tel.Length < 2)
            {
                // The fallback numbers always use the "(656)" prefix, whatever the city code.
                tel = "555 0100, 555 0101, 555 0102";
                salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>" + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                if (tel_ext[7] == "0")
                {
                    salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + "<br>";
                }
                else
                {
                    salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + ", ext. <span id='ext'>" + tel_ext[7] + "</span><br>";
                }
                salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                salida += "</p>";
            }
            else
            {
                // Phones of 2 to 7 characters are printed untrimmed with the "(656)" prefix,
                // whatever the city code.
                salida += "<p><span class='texto9'>" + tel_ext[0] + "</span><br><span>" + tel_ext[10] + "</span><br>" + tel_ext[1] + " " + tel_ext[2] + " " + tel_ext[3] + " " + tel_ext[4] + "<br>";
                if (tel_ext[7] == "0")
                {
                    salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + "<br>";
                }
                else
                {
                    salida += "<a class='" + tel_ext[7] + "' href='mailto:" + tel_ext[5] + "'> " + tel_ext[5] + "</a><br>+52 (656) " + tel + ", ext. <span id='ext'>" + tel_ext[7] + "</span><br>";
                }
                salida += "<label>" + tel_ext[8] + " " + tel_ext[9] + "</label>";
                salida += "</p>";
            }

            return salida;
        }

        /// <summary>
        /// Builds contact markup for a service account: a name, the person in charge, an email
        /// link, an optional fixed office-hours text and a row of optional social-media icon links.
        /// Each field taken from a record is HTML-encoded before it is inserted.
        /// </summary>
        public string Contacto_cuenta_servicio(string cuenta)
        {
            // The opening "<p>" is written once before the loop, while every record appends its
            // own "</p>" and icon div.
            string salida = "<p>";
            List<Class.Contacto_cuenta_servicio> Datos_contacto_cuenta_servicio = new List<Class.Contacto_cuenta_servicio>();
            Class.Contacto_cuenta_servicioBD Contacto_cuenta_servicio_ = new Class.Contacto_cuenta_servicioBD();
            Datos_contacto_cuenta_servicio = Contacto_cuenta_servicio_.Obtener_Contacto_cuenta_servicio(cuenta);
            // With no rows the result is just "<p>".
            foreach (Class.Contacto_cuenta_servicio c in Datos_contacto_cuenta_servicio)
            {
                salida += "<span class='texto9'>" + WebUtility.HtmlEncode(c.Nombre) + "</span>";
                salida += "<br>";
                salida += "<span>" + WebUtility.HtmlEncode(c.Prefijo) +" "+ WebUtility.HtmlEncode(c.Nombre_responsable) +" "+ WebUtility.HtmlEncode(c.AP) +" "+ WebUtility.HtmlEncode(c.AM) + "</span>";
                salida += "<br>";
                salida += "<a href='mailto: "+ WebUtility.HtmlEncode(c.Correo) +"'>"+ WebUtility.HtmlEncode(c.Correo) +"</a>";
                salida += "<br>";
                // Only whether horario_atencion is empty matters; its value is never printed, and
                // a fixed schedule text is added whenever it has content.
                if (c.horario_atencion == null || c.horario_atencion == "")
                {
                    // Assigning salida to itself leaves the output unchanged, so an empty field
                    // simply adds nothing. The same pattern repeats for every optional social link
                    // below.
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<span>Horario de atencion:</span>";
                    salida += "<br>";
                    salida += "<span>Lunes - Jueves 8:00 a 20:00 hrs,  Viernes 8:00 a 17: 00 hrs.</span>";
                    salida += "<br>";
                }
                salida += "</p>";
                // The icons are emitted in this order: facebook, instagram, youtube, linkedin,
                // tiktok, whatsapp, x, wordpress. Each link is present only when its field is
                // neither null nor empty.
                salida += "<div class='icon_social'>";
                if (c.facebook == null || c.facebook == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    // The URL is HTML-encoded for the quoted attribute; it is not checked or
                    // otherwise altered.
                    salida += "<a href='" + WebUtility.HtmlEncode(c.facebook) + "' target='_blank'>";
                    salida += "<i class='' aria-hidden='true' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-facebook-square fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='facebook-square' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M400 32H48A48 48 0 0 0 0 80v352a48 48 0 0 0 48 48h137.25V327.69h-63V256h63v-54.64c0-62.15 37-96.48 93.67-96.48 27.14 0 55.52 4.84 55.52 4.84v61h-31.27c-30.81 0-40.42 19.12-40.42 38.73V256h68.78l-11 71.69h-57.78V480H400a48 48 0 0 0 48-48V80a48 48 0 0 0-48-48z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; ";
                }
                if (c.instagram == null || c.instagram == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.instagram) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-instagram-square fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='instagram-square' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M224,202.66A53.34,53.34,0,1,0,277.36,256,53.38,53.38,0,0,0,224,202.66Zm124.71-41a54,54,0,0,0-30.41-30.41c-21-8.29-71-6.43-94.3-6.43s-73.25-1.93-94.31,6.43a54,54,0,0,0-30.41,30.41c-8.28,21-6.43,71.05-6.43,94.33S91,329.26,99.32,350.33a54,54,0,0,0,30.41,30.41c21,8.29,71,6.43,94.31,6.43s73.24,1.93,94.3-6.43a54,54,0,0,0,30.41-30.41c8.35-21,6.43-71.05,6.43-94.33S357.1,182.74,348.75,161.67ZM224,338a82,82,0,1,1,82-82A81.9,81.9,0,0,1,224,338Zm85.38-148.3a19.14,19.14,0,1,1,19.13-19.14A19.1,19.1,0,0,1,309.42,189.74ZM400,32H48A48,48,0,0,0,0,80V432a48,48,0,0,0,48,48H400a48,48,0,0,0,48-48V80A48,48,0,0,0,400,32ZM382.88,322c-1.29,25.63-7.14,48.34-25.85,67s-41.4,24.63-67,25.85c-26.41,1.49-105.59,1.49-132,0-25.63-1.29-48.26-7.15-67-25.85s-24.63-41.42-25.85-67c-1.49-26.42-1.49-105.61,0-132,1.29-25.63,7.07-48.34,25.85-67s41.47-24.56,67-25.78c26.41-1.49,105.59-1.49,132,0,25.63,1.29,48.33,7.15,67,25.85s24.63,41.42,25.85,67.05C384.37,216.44,384.37,295.56,382.88,322Z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                    
                if (c.youtube == null || c.youtube == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.youtube) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-youtube-square fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='youtube-square' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M186.8 202.1l95.2 54.1-95.2 54.1V202.1zM448 80v352c0 26.5-21.5 48-48 48H48c-26.5 0-48-21.5-48-48V80c0-26.5 21.5-48 48-48h352c26.5 0 48 21.5 48 48zm-42 176.3s0-59.6-7.6-88.2c-4.2-15.8-16.5-28.2-32.2-32.4C337.9 128 224 128 224 128s-113.9 0-142.2 7.7c-15.7 4.2-28 16.6-32.2 32.4-7.6 28.5-7.6 88.2-7.6 88.2s0 59.6 7.6 88.2c4.2 15.8 16.5 27.7 32.2 31.9C110.1 384 224 384 224 384s113.9 0 142.2-7.7c15.7-4.2 28-16.1 32.2-31.9 7.6-28.5 7.6-88.1 7.6-88.1z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                if (c.linkedin == null || c.linkedin == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.linkedin) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-linkedin fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='youtube-square' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M186.8 202.1l95.2 54.1-95.2 54.1V202.1zM448 80v352c0 26.5-21.5 48-48 48H48c-26.5 0-48-21.5-48-48V80c0-26.5 21.5-48 48-48h352c26.5 0 48 21.5 48 48zm-42 176.3s0-59.6-7.6-88.2c-4.2-15.8-16.5-28.2-32.2-32.4C337.9 128 224 128 224 128s-113.9 0-142.2 7.7c-15.7 4.2-28 16.6-32.2 32.4-7.6 28.5-7.6 88.2-7.6 88.2s0 59.6 7.6 88.2c4.2 15.8 16.5 27.7 32.2 31.9C110.1 384 224 384 224 384s113.9 0 142.2-7.7c15.7-4.2 28-16.1 32.2-31.9 7.6-28.5 7.6-88.1 7.6-88.1z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                if (c.tiktok == null || c.tiktok == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.tiktok) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-tiktok fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='tiktok' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M448,209.91a210.06,210.06,0,0,1-122.77-39.25V349.38A162.55,162.55,0,1,1,185,188.31V278.2a74.62,74.62,0,1,0,52.23,71.18V0l88,0a121.18,121.18,0,0,0,1.86,22.17h0A122.18,122.18,0,0,0,381,102.39a121.43,121.43,0,0,0,67,20.14Z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                if (c.whatsapp == null || c.whatsapp == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.whatsapp) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-whatsapp fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='tiktok' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M448,209.91a210.06,210.06,0,0,1-122.77-39.25V349.38A162.55,162.55,0,1,1,185,188.31V278.2a74.62,74.62,0,1,0,52.23,71.18V0l88,0a121.18,121.18,0,0,0,1.86,22.17h0A122.18,122.18,0,0,0,381,102.39a121.43,121.43,0,0,0,67,20.14Z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                if (c.x == null || c.x == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.x) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-twitter-square fa-w-14 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='twitter-square' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 448 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M400 32H48C21.5 32 0 53.5 0 80v352c0 26.5 21.5 48 48 48h352c26.5 0 48-21.5 48-48V80c0-26.5-21.5-48-48-48zm-48.9 158.8c.2 2.8.2 5.7.2 8.5 0 86.7-66 186.6-186.6 186.6-37.2 0-71.7-10.8-100.7-29.4 5.3.6 10.4.8 15.8.8 30.7 0 58.9-10.4 81.4-28-28.8-.6-53-19.5-61.3-45.5 10.1 1.5 19.2 1.5 29.6-1.2-30-6.1-52.5-32.5-52.5-64.4v-.8c8.7 4.9 18.9 7.9 29.6 8.3a65.447 65.447 0 0 1-29.2-54.6c0-12.2 3.2-23.4 8.9-33.1 32.3 39.8 80.8 65.8 135.2 68.6-9.3-44.5 24-80.6 64-80.6 18.9 0 35.9 7.9 47.9 20.7 14.8-2.8 29-8.3 41.6-15.8-4.9 15.2-15.2 28-28.8 36.1 13.2-1.4 26-5.1 37.8-10.2-8.9 13.1-20.1 24.7-32.9 34z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp;\r\n                                ";
                }
                if (c.wordpress == null || c.wordpress == "")
                {
                    salida = salida ?? "";
                }
                else
                {
                    salida += "<a href='" + WebUtility.HtmlEncode(c.wordpress) + "' target='_blank'>";
                    salida += " \r\n                                    <i class='' data-fa-i2svg=''>\r\n                                        <svg class='svg-inline--fa fa-wordpress fa-w-16 fa-2x' aria-hidden='true' focusable='false' data-prefix='fab' data-icon='wordpress' role='img' xmlns='http://www.w3.org/2000/svg' viewBox='0 0 512 512' data-fa-i2svg=''>\r\n                                            <path fill='currentColor' d='M61.7 169.4l101.5 278C92.2 413 43.3 340.2 43.3 256c0-30.9 6.6-60.1 18.4-86.6zm337.9 75.9c0-26.3-9.4-44.5-17.5-58.7-10.8-17.5-20.9-32.4-20.9-49.9 0-19.6 14.8-37.8 35.7-37.8.9 0 1.8.1 2.8.2-37.9-34.7-88.3-55.9-143.7-55.9-74.3 0-139.7 38.1-177.8 95.9 5 .2 9.7.3 13.7.3 22.2 0 56.7-2.7 56.7-2.7 11.5-.7 12.8 16.2 1.4 17.5 0 0-11.5 1.3-24.3 2l77.5 230.4L249.8 247l-33.1-90.8c-11.5-.7-22.3-2-22.3-2-11.5-.7-10.1-18.2 1.3-17.5 0 0 35.1 2.7 56 2.7 22.2 0 56.7-2.7 56.7-2.7 11.5-.7 12.8 16.2 1.4 17.5 0 0-11.5 1.3-24.3 2l76.9 228.7 21.2-70.9c9-29.4 16-50.5 16-68.7zm-139.9 29.3l-63.8 185.5c19.1 5.6 39.2 8.7 60.1 8.7 24.8 0 48.5-4.3 70.6-12.1-.6-.9-1.1-1.9-1.5-2.9l-65.4-179.2zm183-120.7c.9 6.8 1.4 14 1.4 21.9 0 21.6-4 45.8-16.2 76.2l-65 187.9C426.2 403 468.7 334.5 468.7 256c0-37-9.4-71.8-26-102.1zM504 256c0 136.8-111.3 248-248 248C119.2 504 8 392.7 8 256 8 119.2 119.2 8 256 8c136.7 0 248 111.2 248 248zm-11.4 0c0-130.5-106.2-236.6-236.6-236.6C125.5 19.4 19.4 125.5 19.4 256S125.6 492.6 256 492.6c130.5 0 236.6-106.1 236.6-236.6z'></path>\r\n                                        </svg>\r\n                                    </i>\r\n                                </a>&nbsp;&nbsp;&nbsp; \r\n                                ";
                }
                salida += "</div>";
            }                          
            return salida;
        }
        /// <summary>
        /// Returns the enrollment rows for the given id, level and type as a flat, unencoded
        /// string. Each row adds five '&amp;'-terminated fields: date, time, block name, from and
        /// to. No rows gives an empty string.
        /// </summary>
        public string Consulta_inscripciones(string id, string nivel, string tipo)
        {
            string salida = "";
            List<Class.Consulta_inscripciones> Datos = new List<Class.Consulta_inscripciones>();
            Class.Consulta_inscripcionesBD Consulta_inscripciones_ = new Class.Consulta_inscripcionesBD();
            Datos = Consulta_inscripciones_.Obtener_Consulta_inscripciones(id, nivel, tipo);
            foreach (Class.Consulta_inscripciones c in Datos)
            {
                // Fields are appended raw; a field containing '&' would look like an extra
                // separator to anything that splits this string.
                salida += c.fecha;
                salida += "&";
                salida += c.Hora;
                salida += "&";
                salida += c.Nombre_Bloque;
                salida += "&";
                salida += c.Desde;
                salida += "&";
                salida += c.Hasta;
                salida += "&";
            }
            return salida;
        }
        /// <summary>
        /// Builds a sentence per enrollment with the group and the date and time written out with a
        /// Spanish month name, then wraps the text in a styled card whose side box shows the day
        /// number and the month's first three letters. No rows returns an empty string.
        /// </summary>
        public string get_inscripciones_conecta(string id_periodo, string matricula)
        {
            string salida = "";
            List<Class.get_inscripciones_conecta> Datos = new List<Class.get_inscripciones_conecta>();
            Class.get_inscripciones_conectaBD get_inscripciones_conecta_ = new Class.get_inscripciones_conectaBD();
            Datos = get_inscripciones_conecta_.Obtener_get_inscripciones_conecta(id_periodo, matricula);
            foreach (Class.get_inscripciones_conecta c in Datos)
            {
                salida += "Grupo: "+WebUtility.HtmlEncode(c.grupo) +".";
                salida += " Tu inscripción será el ";
                string mes= "";
                string fecha = c.fecha;
                // The date is expected as month/day/..., followed by a space, a time with ':'
                // separators, another space and a third token. Splitting on '/' gives month at
                // index 0 and day at index 1; splitting on ' ' gives the time at index 1 and the
                // third token at index 2.
                string[] fecha_ = fecha.Split('/');
                string[] fecha2 = fecha.Split(' ');
                string hora = fecha2[1];
                string[] hora_ = hora.Split(':');
                // Both zero-padded and unpadded month numbers are accepted; any other value leaves
                // mes empty.
                if (fecha_[0] =="01" || fecha_[0] == "1") 
                {
                    mes = "Enero";
                }
                else if (fecha_[0] == "02" || fecha_[0] == "2")
                {
                    mes = "Febrero";
                }
                else if (fecha_[0] == "03" || fecha_[0] == "3")
                {
                    mes = "Marzo";
                }
                else if (fecha_[0] == "04" || fecha_[0] == "4")
                {
                    mes = "Abril";
                }
                else if (fecha_[0] == "05" || fecha_[0] == "5")
                {
                    mes = "Mayo";
                }
                else if (fecha_[0] == "06" || fecha_[0] == "6")
                {
                    mes = "Junio";
                }
                else if (fecha_[0] == "07" || fecha_[0] == "7")
                {
                    mes = "Julio";
                }
                else if (fecha_[0] == "08" || fecha_[0] == "8")
                {
                    mes = "Agosto";
                }
                else if (fecha_[0] == "09" || fecha_[0] == "9")
                {
                    mes = "Septiembre";
                }
                else if (fecha_[0] == "10" || fecha_[0] == "10")
                {
                    mes = "Octubre";
                }
                else if (fecha_[0] == "11" || fecha_[0] == "11")
                {
                    mes = "Noviembre";
                }
                else if (fecha_[0] == "12" || fecha_[0] == "12")
                {
                    mes = "Diciembre";
                }
                // The sentence reads day, "de", month, "a las", hour:minute and then the third
                // token; seconds are dropped. Sentences for several records are joined with no
                // separator.
                salida += WebUtility.HtmlEncode(fecha_[1]);
                salida += " de ";
                salida += mes;
                salida += " a las " + WebUtility.HtmlEncode(hora_[0]) + ":"+ WebUtility.HtmlEncode(hora_[1])+" "+WebUtility.HtmlEncode(fecha2[2]);
            }
            // With no rows, the " será el " search below would find nothing, so this return comes
            // first.
            if (Datos.Count == 0)
            {
                return salida;
            }
            // The search finds the first " será el ", so the card uses the first record's date.
            // Splitting " será el 15 de Marzo a las ..." on spaces gives "", "será", "el", "15",
            // "de", "Marzo", so index 3 is the day and index 5 the month name.
            string[] fecha1 = salida.Substring(salida.IndexOf(" será el ")).Split(' ');
            string dia = fecha1[5];
            // Takes the first three letters, for example "Marzo" gives "Mar". This needs a
            // recognised month name, since Substring(0, 3) throws on a string shorter than three
            // characters.
            string dia_n = dia.Substring(0, 3);

            // The side box shows the day number and the abbreviated month; the full sentences
            // follow inside the linked block.
            return "<div class='col-md-12' style='display: flex;margin-bottom: 3%;'><div id='cuadro_azul_fecha' style='text-align: center;padding:2;width: 16%;box-shadow: rgb(0 0 0 / 13%) 0px 1.6px 3.6px 0px, rgb(0 0 0 / 11%) 0px 0.3px 0.9px 0px;margin-right: 4%;background-color: #0078d4;color: white;'><label style='font-size: 30px;'>" + fecha1[3] + "</label><br><label style='font-size: 18px;font-weight: 800;'>"+ dia_n + ".</label></div><b><a href='https://portal-alumnos.example/sites/Inscripciones'><div style='width: 75%;'><label style='font-size: 18px;font-weight: 400;'></label>" + salida + "</div></a></b></div>";
        }
        /// <summary>
        /// Returns a one-row HTML table with the number of tickets still available. This is
        /// cantidad minus the number returned by the query; cantidad2 is only passed to that query.
        /// </summary>
        public string concierto(string cantidad, string cantidad2)
        {
            string salida = "";
            int apartados = 0;
            string cadena = "";
            List<Class.concierto> Datos = new List<Class.concierto>();
            Class.conciertoBD concierto_ = new Class.conciertoBD();
            Datos = concierto_.Obtener_concierto(cantidad, cantidad2);

            // salida collects c.numero as plain text, not markup, and is expected to end up as one
            // integer string for the conversion below.
            foreach (Class.concierto c in Datos)
            {
                salida += c.numero;               
            }
            // An empty result counts as 0, so for example cantidad "100" with no rows gives 100,
            // and with numero "37" gives 63. A non-numeric cantidad or numero makes
            // Convert.ToInt32 throw a FormatException.
            apartados = Convert.ToInt32(cantidad) - Convert.ToInt32(salida == "" ? "0" : salida);

            cadena +=  "<table cellpadding='5' class='titulo5'>";
            cadena += "<tr style='border:2px #114c91 solid;'>";
            cadena += "<td> Boletos disponibles / </td>";
            cadena += "<td style='color:#BAA816;font-weight:800;'>" + apartados + "</td>";
            cadena += "</tr>";
            cadena += "</table>";
            return cadena;
        }

        /// <summary>
        /// Replaces each element of the caller's array with its HTML-encoded form in place, so the
        /// caller reads the encoded values from the same array afterwards.
        /// </summary>
        private static void CodificarHtml(string[] valores)
        {
            for (int i = 0; i < valores.Length; i++)
            {
                valores[i] = WebUtility.HtmlEncode(valores[i]);
            }
        }

    }
    

}
