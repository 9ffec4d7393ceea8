/*
 * Renders HTML fragments for a news portal from a WordPress MySQL database. Each rendering method
 * reads the newest posts of one fixed category term and wraps their titles, excerpts, links and
 * images in Bootstrap card, carousel or banner markup. Every method assigns a fresh
 * MySqlConnection to the shared conn field and queries only if OpenConnection returns true. It
 * then fills a DataSet through a MySqlDataAdapter and calls CloseConnection. Portada calls imagen
 * once per row while its own connection is in conn, so imagen saves and restores that field. Where
 * idioma is taken, it chooses Spanish columns with news-site links or English meta values with
 * detalle.html links, and on failure the rendering methods return the exception message.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using MySql.Data.MySqlClient;

namespace Portal_Institucional
{
    public partial class Service : IService
    {
        /// <summary>
        /// Connection field shared by every method in this file. Each method overwrites it with a
        /// new MySqlConnection before opening, so its value is only meaningful within one call.
        /// imagen puts back whatever its caller had left in it.
        /// </summary>
        private MySqlConnection conn;
        /// <summary>
        /// Read from the WordPress entry of the application's connection strings when the instance
        /// is constructed. If that entry is absent, the indexer returns null, and reading
        /// ConnectionString on it throws a NullReferenceException during construction.
        /// </summary>
        private string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["WordPress"].ConnectionString;
        /// <summary>
        /// Returns the guid of a child post of the given post id whose guid contains NOTA_PORTADA;
        /// Portada uses it as the Spanish banner image. The id is sent as a parameter value, not
        /// spliced into the SQL. The result is an empty string when no child matches or
        /// OpenConnection returns false. After an exception, guid is returned as set so far,
        /// normally empty.
        /// </summary>
        public string imagen (string id)
        {
            string Resultado = "";
            string guid = "";
            // Saves the caller's connection because the field is replaced just below. Portada
            // calls this method inside its row loop while its own connection is in conn. Without
            // the restore at the end, Portada's later CloseConnection would run with conn pointing
            // at this method's connection instead of its own.
            MySqlConnection conexion_llamador = conn;
            try
            {
                // A separate connection object is built for this lookup, so the caller's
                // connection object is not reused for the query.
                conn = new MySqlConnection(connectionString);
                DataSet ds = new DataSet();

                // When OpenConnection returns false nothing is queried, and guid stays empty.
                if (OpenConnection())
                {
                    //--get records from table 
                    string Query = " select guid FROM wp_posts WHERE post_parent = @post_parent and guid LIKE '%NOTA_PORTADA%' ";
                    
                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    // post_parent ties attachments and child posts to the post whose ID is passed
                    // in, so only children of that one post are searched.
                    cmd.Parameters.Add(new MySqlParameter("@post_parent", id));
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    da.Fill(ds);
                    // Fill creates Tables[0] even for an empty result, so the loop simply runs
                    // zero times. With several matches each pass overwrites guid and the last row
                    // is kept. There is no ORDER BY, so which row comes last is up to the server.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        guid = row["guid"].ToString();
                    }
                    // Closed only inside the if, so a failed OpenConnection skips this call. After
                    // an exception the catch performs the close instead.
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                Resultado = ex.Message;
                CloseConnection();
            }
            // Runs after both the normal path and the catch, because the catch does not rethrow.
            // The caller's connection is therefore back in conn in every outcome.
            conn = conexion_llamador;
            // An empty string means either no NOTA_PORTADA child was found or the lookup failed;
            // the caller cannot tell these apart.
            return guid;
        }
        /// <summary>
        /// Builds the main banner for the single newest post in term 51. Unlike the list methods,
        /// this query neither filters by post_status nor requires an image, so the newest related
        /// post of any status is selected. Returns an empty string when no post matches or
        /// OpenConnection returns false.
        /// </summary>
        public string Portada(string idioma)
        {
            string Resultado = "";
            DataSet ds;
            // Fixed category term, sent to the query as @term_id.
            int term_id = 51;
            try
            {
                conn = new MySqlConnection(connectionString);
                ds = new DataSet();

                // The query joins wp_term_relationships, wp_term_taxonomy and wp_terms to reach
                // each post's terms. The WHERE on t.term_id drops rows where those left joins
                // found nothing, so they behave as inner joins. Each wp_postmeta join selects one
                // meta_key, and a missing key yields NULL. guid_image is the first image/jpeg
                // attachment found, with no ORDER BY inside the subquery.
                if (OpenConnection())
                {
                    //--get records from table 
                    string Query = @"  
                                        SELECT p.ID, guid,
                                           t.term_id, 
                                           p.post_title, 
                                           post_excerpt.meta_value AS post_excerpt, 
                                           p.post_content, 
                                           post_title_en.meta_value AS post_title_en, 
                                           post_excerpt_en.meta_value AS post_excerpt_en, 
                                           post_content_en.meta_value AS post_content_en, 
                                           p.guid AS guid_post, 
                                           (SELECT p1.guid
                                            FROM wp_posts p1 
                                            WHERE p1.post_parent = p.ID 
                                            AND p1.post_type = 'attachment' 
                                            AND p1.post_mime_type = 'image/jpeg' 
                                            LIMIT 1) AS guid_image, 
                                           p.post_date
                                    FROM wp_posts p
                                    LEFT JOIN wp_term_relationships rel ON rel.object_id = p.ID
                                    LEFT JOIN wp_term_taxonomy tax ON tax.term_taxonomy_id = rel.term_taxonomy_id
                                    LEFT JOIN wp_terms t ON t.term_id = tax.term_id
                                    LEFT JOIN wp_postmeta post_excerpt ON post_excerpt.post_id = p.ID AND post_excerpt.meta_key = 'post_subtitle'
                                    LEFT JOIN wp_postmeta post_title_en ON post_title_en.post_id = p.ID AND post_title_en.meta_key = 'cabeza_en'
                                    LEFT JOIN wp_postmeta post_excerpt_en ON post_excerpt_en.post_id = p.ID AND post_excerpt_en.meta_key = 'sumario_en'
                                    LEFT JOIN wp_postmeta post_content_en ON post_content_en.post_id = p.ID AND post_content_en.meta_key = 'cuerpo_en'
                                    WHERE t.term_id = @term_id ORDER BY p.post_date DESC
                                    LIMIT 1 
                                        ";
                    MySqlParameter[] parametros = new MySqlParameter[1];
                    parametros[0] = new MySqlParameter("@term_id", term_id);
                    
                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    cmd.Parameters.AddRange(parametros);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    // Because of LIMIT 1, Tables[0] holds zero or one row, so the loop below emits
                    // at most one banner.
                    da.Fill(ds);
                    // Only the Spanish branch fills this, from imagen. The English branch reads
                    // guid_image from the row instead.
                    string guid_imagen="";
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // ToUpper uses the current culture, so 'español' or 'Español' match. Any
                        // other value, including 'ESPANOL' without the tilde, takes the English
                        // branch. A null idioma throws here, but only when a row exists, and the
                        // catch returns the message.
                        if (idioma.ToUpper() == "ESPAÑOL")
                        {
                            // The Spanish image comes from a separate lookup for a NOTA_PORTADA
                            // child, not from guid_image. This opens a second connection while
                            // this method's own connection is still in conn, and imagen restores
                            // conn before returning. An empty result leaves the img with an empty
                            // src.
                            guid_imagen = imagen(row["ID"].ToString());
                            // Row values are concatenated into the markup as stored, and DBNull
                            // fields become empty strings through ToString. The link targets the
                            // news site's post by its ID.
                            Resultado += @"<div class='bg-img'>
                                    <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                    <img class='img_destaprincipal' src='" + guid_imagen + @"'>
                                    <div class='caption-left padding margin opacity'>
                                        <p>
                                            <span class='titulo2_1'>" + row["post_title"].ToString() + @"</span>
                                            <br>";
                                            // A blank or missing subtitle adds no excerpt text
                                            // here, and there is no fallback to the post body as
                                            // in the English branch. Trim makes a subtitle of only
                                            // spaces count as blank.
                                            if (row["post_excerpt"].ToString().Trim() == "") {

                                            } else {
                                                Resultado += "      <span class='texto8'>" + row["post_excerpt"].ToString();
                                            }
                            Resultado += "</span>";
                            Resultado += @"           </p>
                                        </div>
                                        </a>
                                    </div>";
                        }
                        else
                        {
                            // The English banner links to detalle.html with the post ID, shows
                            // guid_image from the query and uses the cabeza_en meta value as its
                            // title. A post without that meta gets an empty title span.
                            Resultado += @"<div class='bg-img'>
                                    <a href='detalle.html?ID=" + row["ID"].ToString() + @"'>
                                    <img class='img_destaprincipal' src='" + row["guid_image"].ToString() + @"'>
                                    <div class='caption-left padding margin opacity'>
                                        <p>
                                            <span class='titulo2_1'>" + row["post_title_en"].ToString() + @"</span>
                                            <br>";
                                            // When sumario_en is missing or blank, the text comes
                                            // from excerpt applied to cuerpo_en. Either way this
                                            // branch writes the opening excerpt span.
                                            if (row["post_excerpt_en"].ToString().Trim() == ""){
                                                Resultado += "      <span class='texto8'>" + excerpt(row["post_content_en"].ToString());
                                            } else {
                                                Resultado += "      <span class='texto8'>" + row["post_excerpt_en"].ToString();
                                            }
                            Resultado += "</span>";
                            Resultado += @"           </p>
                                        </div>
                                        </a>
                                    </div>";
                        }
                    }
                    // Reached only when OpenConnection succeeded; the catch handles the close
                    // after an exception.
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null idioma, replaces the partially built HTML, so
                // the caller receives the exception text in place of markup.
                Resultado = ex.Message;
                CloseConnection();
            }

            // Empty when no row matched or OpenConnection returned false.
            return Resultado;
        }
        /// <summary>
        /// Renders up to six published posts of term 34 that have a JPEG attachment as a two-slide
        /// carousel of three cards each. The rows are walked twice using cont. The first pass
        /// writes rows 0 to 2 into the active slide, and the second writes rows 3 and later into
        /// the next slide. For example, five rows give three cards on the first slide and two on
        /// the second. With three or fewer rows, the second slide is emitted empty.
        /// </summary>
        public string Noticias(string idioma)
        {
            string Resultado = "";
            DataSet ds;
            // Fixed term id for this carousel, sent as @term_id.
            int term_id = 34;
            // Position of the row within the current pass. It decides which slide a card belongs
            // to and is reset before the second pass.
            int cont = 0;
            try
            {
                conn = new MySqlConnection(connectionString);
                ds = new DataSet();

                if (OpenConnection())
                {
                    // Same joins as Portada, plus two filters: post_status must be 'publish', and
                    // the JPEG attachment subquery must not be NULL. ISNULL returns 1 for NULL,
                    // and a row is kept only when that is not TRUE. The subquery is repeated in
                    // the select list, so every returned row has a non-NULL guid_image. LIMIT 6
                    // caps the carousel at two full slides.
                    string Query = @"   SELECT p.ID, t.term_id, p.post_title, post_excerpt.meta_value post_excerpt, p.post_content, post_title_en.meta_value post_title_en, post_excerpt_en.meta_value post_excerpt_en, post_content_en.meta_value post_content_en, p.guid guid_post, (SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1) guid_image, p.post_date
                                        FROM wp_posts p
                                        LEFT JOIN wp_term_relationships rel ON rel.object_id = p.ID
                                        LEFT JOIN wp_term_taxonomy tax ON tax.term_taxonomy_id = rel.term_taxonomy_id
                                        LEFT JOIN wp_terms t ON t.term_id = tax.term_id
                                        LEFT JOIN wp_postmeta post_excerpt ON post_excerpt.post_id = p.ID AND post_excerpt.meta_key = 'post_subtitle'
                                        LEFT JOIN wp_postmeta post_title_en ON post_title_en.post_id = p.ID AND post_title_en.meta_key = 'cabeza_en'
                                        LEFT JOIN wp_postmeta post_excerpt_en ON post_excerpt_en.post_id = p.ID AND post_excerpt_en.meta_key = 'sumario_en'
                                        LEFT JOIN wp_postmeta post_content_en ON post_content_en.post_id = p.ID AND post_content_en.meta_key = 'cuerpo_en'
                                        WHERE t.term_id = @term_id AND p.post_status = 'publish' AND ISNULL((SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1)) <> TRUE
                                        ORDER BY p.post_date DESC
                                        LIMIT 6;";
                    MySqlParameter[] parametros = new MySqlParameter[1];
                    parametros[0] = new MySqlParameter("@term_id", term_id);

                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    cmd.Parameters.AddRange(parametros);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    da.Fill(ds);
                    // Opens the carousel wrapper. Its id must match the data-target of both
                    // buttons appended at the end, or the prev and next controls will not drive
                    // this carousel.
                    Resultado += @"
                                    <div id='carouselExampleControls' class='carousel slide' data-ride='carousel' data-interval='false'>
                                        <div class='carousel-inner'>
                                    ";
                    // Only this first slide carries the active class, which Bootstrap shows
                    // initially; the second slide is added later without it.
                    Resultado += @"
                                    <div class='carousel-item active'>
                                        <div class='card-deck aniview' data-av-animation='slideInRight'>
                                    ";
                    // First pass: cont counts every row, but only rows with cont below 3 produce a
                    // card.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The language test repeats for each row. The nested cont check limits
                        // Spanish output to the first three rows, and the else-if below does the
                        // same for every other idioma.
                        if (idioma.ToUpper() == "ESPAÑOL")
                        {
                            if (cont < 3)
                            {
                                Resultado += @"
                                    <div class='card'>
                                        <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title"].ToString() + "</p>";

                                             // A blank or missing subtitle falls back to excerpt
                                             // over the full post_content. A present subtitle goes
                                             // through StripHTML first. The paragraph is closed
                                             // right after in both cases.
                                             if (row["post_excerpt"].ToString().Trim() == "")
                                                {
                                                    Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content"].ToString());
                                                } else
                                                {
                                                    Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt"].ToString());
                                                }
                                                Resultado += "</p>";

                                                Resultado += @"      </div>
                                        </a>
                                    </div>";
                            }
                        }
                        else if (cont < 3)
                        {
                            Resultado += @"
                                    <div class='card'>
                                        <a href='detalle.html?ID=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title_en"].ToString() + "</p>";

                            if (row["post_excerpt_en"].ToString().Trim() == "")
                            {
                                Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content_en"].ToString());
                            } else
                            {
                                Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt_en"].ToString());
                            }
                            Resultado += "</p>";
                            
                            Resultado += @"      </div>
                                        </a>
                                    </div>";
                        }
                        // Incremented for every row in either language, so the slide split follows
                        // the query's row order, newest first.
                        cont++;
                    }

                    // Closes the card-deck and the first carousel-item.
                    Resultado += @"
                                    </div>
                                        </div>
                                    ";
                    Resultado += @"
                                    <div class='carousel-item'>
                                        <div class='card-deck aniview' data-av-animation='slideInRight'>
                                    ";
                    // Reset so the second pass numbers rows from zero again, and the cont >= 3
                    // checks pick rows four to six.
                    cont = 0;
                    // Second pass over the same Tables[0]. The cont >= 3 condition skips the rows
                    // already rendered on the first slide.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (idioma.ToUpper() == "ESPAÑOL")
                        {
                            // Spanish cards for the second slide, built exactly like the first
                            // pass but only for rows with cont of 3 or more.
                            if (cont >= 3)
                            {
                                Resultado += @"
                                    <div class='card'>
                                        <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title"].ToString() + "</p>";

                                                if (row["post_excerpt"].ToString().Trim() == "")
                                                {
                                                    Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content"].ToString());
                                                }
                                                else
                                                {
                                                    Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt"].ToString());
                                                }
                                                Resultado += "</p>";
                                                
                                                Resultado += @"      </div>
                                        </a>
                                    </div>";
                            }
                        }
                        else if (cont >= 3)
                        {
                            Resultado += @"
                                    <div class='card'>
                                        <a href='detalle.html?ID=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title_en"].ToString() + "</p>";

                            if (row["post_excerpt_en"].ToString().Trim() == "")
                            {
                                Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content_en"].ToString());
                            } else
                            {
                                Resultado += "<p class='card-text texto1'>"+ StripHTML(row["post_excerpt_en"].ToString());
                            }
                            Resultado += "</p>";

                            Resultado += @"      </div>
                                        </a>
                                    </div>";
                        }
                        cont++;
                    }

                    // Closes the second slide's card-deck and carousel-item even when no card was
                    // written into it.
                    Resultado += @"
                                    </div>
                                        </div>
                                    ";
                    // Closes carousel-inner and adds the prev and next buttons, which target the
                    // wrapper by id. The outer wrapper div is closed at the end of this string.
                    Resultado += @"
                                        </div>
                                        <button class='carousel-control-prev' type='button' data-target='#carouselExampleControls' data-slide='prev'>
                                            <span aria-hidden='true'><div style='border: #114C91 6px solid; border-radius: 10px;'><i class='fas fa-chevron-left fa-4x'></i></div></span>
                                            <span class='sr-only'>Previous</span>
                                        </button>
                                        <button class='carousel-control-next' type='button' data-target='#carouselExampleControls'
                                            data-slide='next'>
                                            <span aria-hidden='true'><div style='border: #114C91 6px solid;  border-radius: 10px;'><i class='fas fa-chevron-right fa-4x'></i></div></span>
                                            <span class='sr-only'>Next</span>
                                        </button>
                                    </div>
                               ";
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // On failure the partial carousel markup is dropped and only the exception message
                // is returned.
                Resultado = ex.Message;
                CloseConnection();
            }

            return Resultado;
        }
        /// <summary>
        /// Renders up to three published posts of term 35 that have a JPEG attachment as plain
        /// cards. The output is a run of card divs with no enclosing element. Language rules and
        /// the excerpt fallback match Noticias.
        /// </summary>
        public string Noticias_Deportes(string idioma)
        {
            string Resultado = "";
            DataSet ds;
            // Fixed term id, sent as @term_id.
            int term_id = 35;
            try
            {
                conn = new MySqlConnection(connectionString);
                ds = new DataSet();

                if (OpenConnection())
                {
                    // Same query as Noticias apart from LIMIT 3, so at most three cards are
                    // produced.
                    string Query = @"   SELECT p.ID, t.term_id, p.post_title, post_excerpt.meta_value post_excerpt, p.post_content, post_title_en.meta_value post_title_en, post_excerpt_en.meta_value post_excerpt_en, post_content_en.meta_value post_content_en, p.guid guid_post, (SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1) guid_image, p.post_date
                                        FROM wp_posts p
                                        LEFT JOIN wp_term_relationships rel ON rel.object_id = p.ID
                                        LEFT JOIN wp_term_taxonomy tax ON tax.term_taxonomy_id = rel.term_taxonomy_id
                                        LEFT JOIN wp_terms t ON t.term_id = tax.term_id
                                        LEFT JOIN wp_postmeta post_excerpt ON post_excerpt.post_id = p.ID AND post_excerpt.meta_key = 'post_subtitle'
                                        LEFT JOIN wp_postmeta post_title_en ON post_title_en.post_id = p.ID AND post_title_en.meta_key = 'cabeza_en'
                                        LEFT JOIN wp_postmeta post_excerpt_en ON post_excerpt_en.post_id = p.ID AND post_excerpt_en.meta_key = 'sumario_en'
                                        LEFT JOIN wp_postmeta post_content_en ON post_content_en.post_id = p.ID AND post_content_en.meta_key = 'cuerpo_en'
                                        WHERE t.term_id = @term_id AND p.post_status = 'publish' AND ISNULL((SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1)) <> TRUE
                                        ORDER BY p.post_date DESC
                                        LIMIT 3;";
                    MySqlParameter[] parametros = new MySqlParameter[1];
                    parametros[0] = new MySqlParameter("@term_id", term_id);

                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    cmd.Parameters.AddRange(parametros);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    da.Fill(ds);
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The Spanish branch links to the news site and uses the post's own title
                        // and subtitle. idioma is uppercased per row, so a null argument throws
                        // only when a row exists, and the catch then returns the message.
                        if (idioma.ToUpper() == "ESPAÑOL")
                        {
                            Resultado += @"
                                    <div class='card'>
                                        <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title"].ToString() + "</p>";

                            // A blank subtitle falls back to excerpt over post_content; otherwise
                            // the subtitle goes through StripHTML.
                            if (row["post_excerpt"].ToString().Trim() == "")
                            {
                                Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content"].ToString());
                            }
                            else
                            {
                                Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt"].ToString());
                            }

                            Resultado += "</p>";
                            
                            Resultado += @"      </div>
                                        </a>
                                    </div>";
                        }
                        else
                        {
                            // Any idioma other than Spanish gets a detalle.html link and the
                            // English meta values. When sumario_en is blank or missing, excerpt
                            // over cuerpo_en is used.
                            Resultado += @"
                                    <div class='card'>
                                        <a href='detalle.html?ID=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title_en"].ToString() + "</p>";

                            if (row["post_excerpt_en"].ToString().Trim() == "")
                            {
                                Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content_en"].ToString());
                            }
                            else
                            {
                                Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt_en"].ToString());
                            }
                            Resultado += "</p>";
                            
                            Resultado += @"      </div>
                                        </a>
                                    </div>";
                        }
                    }
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces any cards built so far.
                Resultado = ex.Message;
                CloseConnection();
            }

            return Resultado;
        }
        /// <summary>
        /// Spanish-only variant with no language argument. It renders the news-site link,
        /// post_title and Spanish excerpt for up to three published posts of term 1703 that have a
        /// JPEG attachment.
        /// </summary>
        public string Noticias_Aniversario()
        {
            string Resultado = "";
            DataSet ds;
            // Fixed term id, sent as @term_id.
            int term_id = 1703;
            try
            {
                conn = new MySqlConnection(connectionString);
                ds = new DataSet();

                if (OpenConnection())
                {
                    // Identical query text to Noticias_Deportes; only the @term_id value differs.
                    string Query = @"   SELECT p.ID, t.term_id, p.post_title, post_excerpt.meta_value post_excerpt, p.post_content, post_title_en.meta_value post_title_en, post_excerpt_en.meta_value post_excerpt_en, post_content_en.meta_value post_content_en, p.guid guid_post, (SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1) guid_image, p.post_date
                                        FROM wp_posts p
                                        LEFT JOIN wp_term_relationships rel ON rel.object_id = p.ID
                                        LEFT JOIN wp_term_taxonomy tax ON tax.term_taxonomy_id = rel.term_taxonomy_id
                                        LEFT JOIN wp_terms t ON t.term_id = tax.term_id
                                        LEFT JOIN wp_postmeta post_excerpt ON post_excerpt.post_id = p.ID AND post_excerpt.meta_key = 'post_subtitle'
                                        LEFT JOIN wp_postmeta post_title_en ON post_title_en.post_id = p.ID AND post_title_en.meta_key = 'cabeza_en'
                                        LEFT JOIN wp_postmeta post_excerpt_en ON post_excerpt_en.post_id = p.ID AND post_excerpt_en.meta_key = 'sumario_en'
                                        LEFT JOIN wp_postmeta post_content_en ON post_content_en.post_id = p.ID AND post_content_en.meta_key = 'cuerpo_en'
                                        WHERE t.term_id = @term_id AND p.post_status = 'publish' AND ISNULL((SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1)) <> TRUE
                                        ORDER BY p.post_date DESC
                                        LIMIT 3;";
                    MySqlParameter[] parametros = new MySqlParameter[1];
                    parametros[0] = new MySqlParameter("@term_id", term_id);

                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    cmd.Parameters.AddRange(parametros);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    da.Fill(ds);
                    // Each row becomes one card, newest first. Zero rows leave Resultado empty.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Resultado += @"
                                    <div class='card'>
                                        <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title"].ToString() + "</p>";

                        // Same fallback as the other card methods: excerpt over post_content when
                        // the subtitle is blank, StripHTML over the subtitle otherwise.
                        if (row["post_excerpt"].ToString().Trim() == "")
                        {
                            Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content"].ToString());
                        }
                        else
                        {
                            Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt"].ToString());
                        }
                        Resultado += "</p>";

                        Resultado += @"      </div>
                                        </a>
                                    </div>";
                    }
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // The exception message replaces the cards.
                Resultado = ex.Message;
                CloseConnection();
            }

            return Resultado;
        }
        /// <summary>
        /// Same as Noticias_Aniversario but for term 1640. It renders up to three published posts
        /// with a JPEG attachment as Spanish cards linking to the news site.
        /// </summary>
        public string Noticias_Editarial()
        {
            string Resultado = "";
            DataSet ds;
            // Fixed term id, sent as @term_id.
            int term_id = 1640;
            try
            {
                conn = new MySqlConnection(connectionString);
                ds = new DataSet();

                if (OpenConnection())
                {
                    // Only @term_id differs from the other three-post queries. Each copy of the
                    // query text is separate, so a change to its shape must be repeated in each
                    // method.
                    string Query = @"   SELECT p.ID, t.term_id, p.post_title, post_excerpt.meta_value post_excerpt, p.post_content, post_title_en.meta_value post_title_en, post_excerpt_en.meta_value post_excerpt_en, post_content_en.meta_value post_content_en, p.guid guid_post, (SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1) guid_image, p.post_date
                                        FROM wp_posts p
                                        LEFT JOIN wp_term_relationships rel ON rel.object_id = p.ID
                                        LEFT JOIN wp_term_taxonomy tax ON tax.term_taxonomy_id = rel.term_taxonomy_id
                                        LEFT JOIN wp_terms t ON t.term_id = tax.term_id
                                        LEFT JOIN wp_postmeta post_excerpt ON post_excerpt.post_id = p.ID AND post_excerpt.meta_key = 'post_subtitle'
                                        LEFT JOIN wp_postmeta post_title_en ON post_title_en.post_id = p.ID AND post_title_en.meta_key = 'cabeza_en'
                                        LEFT JOIN wp_postmeta post_excerpt_en ON post_excerpt_en.post_id = p.ID AND post_excerpt_en.meta_key = 'sumario_en'
                                        LEFT JOIN wp_postmeta post_content_en ON post_content_en.post_id = p.ID AND post_content_en.meta_key = 'cuerpo_en'
                                        WHERE t.term_id = @term_id AND p.post_status = 'publish' AND ISNULL((SELECT p1.guid FROM wp_posts p1 WHERE p1.post_parent = p.ID AND p1.post_type = 'attachment' AND p1.post_mime_type = 'image/jpeg' LIMIT 1)) <> TRUE
                                        ORDER BY p.post_date DESC
                                        LIMIT 3;";
                    MySqlParameter[] parametros = new MySqlParameter[1];
                    parametros[0] = new MySqlParameter("@term_id", term_id);

                    MySqlCommand cmd = new MySqlCommand(Query, conn);
                    cmd.Parameters.AddRange(parametros);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    ds.Reset();
                    da.Fill(ds);
                    // One card per row in date order, newest first. An empty result returns an
                    // empty string.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Resultado += @"
                                    <div class='card'>
                                        <a href='https://news.university.example/?p=" + row["ID"].ToString() + @"'>
                                        <img class='card-img-top' src='" + row["guid_image"].ToString() + @"' alt='Card image cap'>
                                        <div class='card-body'>
                                            <p class='card-title subtitulo1'>" + row["post_title"].ToString() + "</p>";

                        if (row["post_excerpt"].ToString().Trim() == "")
                        {
                            Resultado += "<p class='card-text texto1'>" + excerpt(row["post_content"].ToString());
                        }
                        else
                        {
                            Resultado += "<p class='card-text texto1'>" + StripHTML(row["post_excerpt"].ToString());
                        }
                        Resultado += "</p>";

                        Resultado += @"      </div>
                                        </a>
                                    </div>";
                    }
                    CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // Any exception discards the cards built so far and returns its message.
                Resultado = ex.Message;
                CloseConnection();
            }

            return Resultado;
        }
    }
}
