/*
 * Builds two HTML fragments as plain strings. The body fragment wraps a placeholder key in nested
 * main and section containers. The head fragment joins meta tags, external stylesheet links and an
 * inline style block. Neither method takes input or changes state, so every call returns the same
 * text.
 */
namespace ALNOVEX.Mobile.NetworkSearch.Components.Services
{
    public class HtmlServiceImplementation
    {
        /// <summary>
        /// The key text sits literally between the section tags of the body markup. Nothing in this
        /// class substitutes it.
        /// </summary>
        private string HTML_CONTENT_REPLACE_KEY = "EmpoweredDecisionPrivacyHTMLContent";
        public string ReplaceHtmlInsideBodyTags()
        {
            return @"<main class='main-container'> <section class='main-content'> <section class='componentCard componentCard-full informationCard'> " + HTML_CONTENT_REPLACE_KEY + " </section> </section> </main>";
        }

        public string ReplaceHtmlInsideHeadTags()
        {
            // The viewport tag fixes the maximum scale at 1.0 and turns off user zoom.
            string meta = "<meta charset='utf-8'><meta http-equiv='X-UA-Compatible' content='IE=edge'><meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no, view-port=cover'>";
            string link = "<link rel='stylesheet' href='https://ui.api.provider.example/Dorrezo/dorrezo.css'><link href='https://fonts.googleapis.com/css?family=Homemade Apple|Karla:400,700' rel='stylesheet' type='text/css'>";
            // The root font size is set to 18px, so rem values scale from it. For example, h1 at
            // 1.67rem is about 30px and .componentCard padding of 3rem is 54px.
            string style = "<style> .is-home header, .isHome header, header { background-color: #fff } body, h1, h2, h3, h4, h5, h6 { font-family: Karla,sans-serif } body.active .isPublic .main-container { padding-top: 0 } body.active .is-home .main-container, body.active .isHome .main-container { padding-top: 0 } .subHead, h1, h2, h3 { color: #1E1E1E } body, html { font-size: 18px } body { height: auto; min-height: 100vh; margin: 0; overflow-x: hidden; color: #585858; font-style: normal } body, html { background-color: #fff; font-weight: 400 } h1, h2, h3, h4, h5, h6 { margin: 0 0 1rem; font-weight: 400 } b, h1.bold, h2, strong { font-weight: 700 } h1 { font-size: 1.67rem } h1.headline { font-size: 2.2rem; line-height: 2.2rem } h2 { font-size: 1.1rem } a { transition: color .3s; color: #007DBA; text-decoration: none } a:active { color: #001621 } a:hover { color: #004a6e } p { margin: 0 0 2.2rem } .main-container, .main-content > .container { position: relative } .main-content { -ms-flex: 1 0 auto; flex: 1 0 auto } .main-container { display: block; min-height: 100vh; z-index: auto } .componentCard { padding: 3rem 1.25rem; margin: .5rem auto; background: #FFF } .headerLink { display: -ms-flexbox; display: flex; -ms-flex-align: center; align-items: center; -ms-flex-pack: justify; justify-content: space-between } .headerLink a { display: block; font-size: 1rem } header { height: 4.5rem; padding: .7rem; background: #FFF; z-index: 10; box-shadow: 0 .05em 1em .05em rgba(0,0,0,.1) } header > .container { display: -ms-flexbox; display: flex; -ms-flex-pack: justify; justify-content: space-between; -ms-flex-align: center; align-items: center } </style>";
            // The inline style comes after the linked stylesheets. Under the CSS cascade, its
            // rules win wherever selector specificity is equal.
            return meta + link + style;
        }
    }
}
