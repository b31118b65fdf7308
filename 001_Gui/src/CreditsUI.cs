/*
 * Fills a credits screen with text from four optional labels. Start calls ReloadLanguageData once,
 * and that method only reassigns text, so it can be called again later with the same result. Only
 * the heading is looked up through Gui.Tools.ParseMessage. The other three labels get fixed
 * English string constants, so they read the same in every language. The titles and names labels
 * act as two columns whose rows line up purely by counting line breaks. The thanks label is a
 * separate closing notice with no alignment to the other two.
 */
using UnityEngine;

/// <summary>
/// Nothing is cached between calls: all state is the four label references. Destroying or swapping
/// one of them in the scene only changes what the next ReloadLanguageData call writes.
/// </summary>
public class CreditsUI : MonoBehaviour, ILocalizeable
{
    /// <summary>
    /// Heading label, and the only text in this class that goes through the localization lookup. If
    /// it is left unassigned, the heading step is skipped and the other labels are still filled.
    /// </summary>
    [SerializeField]
    public UILabel title;

    /// <summary>
    /// Left column of role and group headings. Each heading is followed by as many line breaks as
    /// rows its block takes in names, which keeps row N of this label beside row N of names.
    /// </summary>
    [SerializeField]
    public UILabel titles;
    [SerializeField]
    public UILabel
        names;

    /// <summary>
    /// Closing legal notice. It has no counterpart in titles, so its line breaks can be changed
    /// without shifting anything else.
    /// </summary>
    [SerializeField]
    public UILabel thanks;

    /// <summary>
    /// Runs once when the component first becomes active, so the labels are filled without any
    /// outside call. A first display and any later refresh share the same code path.
    /// </summary>
    public void Start()
    {
               this.ReloadLanguageData();       
    }
    /// <summary>
    /// Each label is null-checked on its own, so a credits prefab that lacks one of them still gets
    /// the rest. The three column texts are built only from string literals, so they are constant
    /// expressions. Calling this again costs only the assignments, and those three texts come out
    /// identical every time.
    /// </summary>
    public void ReloadLanguageData()
    {
       // Passes the key in the same %$...% form the settings pages use for their headlines. The
       // parsed result replaces the label text on every call, so calling again after a language
       // switch refreshes this heading.
       if(title!=null)
            title.text = Gui.Tools.ParseMessage("%$bgo.ui.options.credits%");
       // Worked example of the row rule. "Client Programmers" is followed by six line breaks
       // because names gives that group five entries, one per line, and then a blank row. The role
       // sits on row r, the five entries fill rows r to r+4, and row r+5 is blank, so the next
       // heading lands on r+6, where the next block in names begins. Adding an entry to a group
       // therefore needs one more line break after its heading here, or every later row shifts by
       // one. The long runs split across several literals near the end reserve rows for the long
       // blocks in names; splitting them does not change the joined string.
       if(titles!=null)
       titles.text = 
        "Hamburg Team "
            +"\n\n"
            +"Producer"
            +"\n\n"
            +"Assistant Producer"
            +"\n\n"
            +"Lead Game Designer"
            +"\n\n"
            +"Community Manager"
            +"\n\n"
            +"Lead Artist"
            +"\n\n"
            +"Project Manager"
            +"\n\n"
            +"Development Lead"
            +"\n\n"
            +"Client Programmers"
            +"\n\n\n\n\n\n"
            +"Server Programmers"
            +"\n\n\n\n\n"
            +"Web Programmer"
            +"\n\n"
            +"3D Artists"
            +"\n\n\n\n\n"
            +"2D Artist"
            +"\n\n"
            +"Concept Artists"
            +"\n\n\n"
            +"Game Designers"
            +"\n\n\n\n"
            +"Quality Manager"
            +"\n\n\n"
            +"Quality Testers"
            +"\n\n\n\n\n\n\n"
            +"San Francisco Team"
            +"\n\n"
            +"Production"
            +"\n\n"
            +"Design"
            +"\n\n\n\n\n\n"
            +"Programming"
            +"\n\n\n\n\n"
            +"Art"
            +"\n\n\n\n\n\n\n"
            +"QA"
            +"\n\n\n\n\n\n\n\n"
            +"Audio"
            +"\n\n"
            +"Sound Design"
            +"\n\n"
            +"Original Music Composition"
            +"\n\n"
            +"Community Management"
            +"\n\n\n"
            +"Special Thanks to"
            +"\n\n\n\n"
            +"Original Team"
            +"\n\n"
            +"Key Visionary Team"
            +"\n\n\n"
            +"Licensing Director"
            +"\n\n"
            +"Producer / Creative Director"
            +"\n\n"
            +"Lore Keeper / Game Designer"
            +"\n\n"
            +"Development Studio"
            +"\n\n"
            +"Producer"
            +"\n\n"
            +"Assistant Project Manager"
            +"\n\n"
            +"Lead Programmer"
            +"\n\n"
            +"Lead Client Programmer"
            +"\n\n"
            +"Game Client Programmers"
            +"\n\n\n\n"
            +"Game Tools Programmer"
            +"\n\n"
            +"Game Server Programmers"
            +"\n\n\n\n"
            +"Additional Server Programming"
            +"\n\n"
            +"GM Tools Programmer"
            +"\n\n"
            +"Visual Effects Programmer"
            +"\n\n"
            +"GUI Programmer"
            +"\n\n"
            +"3D Modelers"
            +"\n\n\n\n"
            +"3D Animator"
            +"\n\n"
            +"Lead Game Designer"
            +"\n\n"
            +"Additional Content"
            +"\n\n"
            +"Additional Design"
            +"\n\n"
            +"Additional Level Designer"
            +"\n\n"
            +"Visual Arts Director"
            +"\n\n"
            +"Concept and 3D Artist"
            +"\n\n\n"
            +"Freelance Visual Artists"
            +"\n\n"
            +"Additional 3D Modelers"
            +"\n\n\n\n\n"
            +"Freelance Audio Coordination"
            +"\n\n"
            +"Lead Audio Manager"
            +"\n\n\n"
            +"Sound Design – RentaNix, Inc."
            +"\n\n"
            +"CEO"
            +"\n\n"
            +"Lead Sound Designer"
            +"\n\n\n"
            +"Soundtrack"
            +"\n\n"
            +"Composer"
            +"\n\n\n"
            +"Publishing and Production"
            +"\n\n"
            +"Associate Producer"
            +"\n\n"
            +"Legal Advisor"
            +"\n\n"
            +"Game Licensing Associate"
            +"\n\n"
            +"Licensing Evaluation Tester"
            +"\n\n"
            +"Publishing and Production"
            +"\n\n"
            +"Chief Executive Officer"
            +"\n\n"
            +"Chief Games Officers"
            +"\n\n\n"
            +"Chief Technical Officer"
            +"\n\n"
            +"Chief Communications Officer"
            +"\n\n"
            +"Head of Game Design"
            +"\n\n"
            +"Lead Economy Designer"
            +"\n\n"
            +"Head of Development"
            +"\n\n"
            +"Head of Art"
            +"\n\n"
            +"Head of Analysis"
            +"\n\n"
            +"Head of PR"
            +"\n\n"
            +"Head of IT"
            +"\n\n"
            +"Senior Brand Manager"
            +"\n\n"
            +"External Games Producer"
            +"\n\n"
            +"Localization Lead"
            +"\n\n"
            +"Translation Coordinator"
            +"\n\n"
            +"Community Manager"
            +"\n\n"
            +"Community Moderators"
            +"\n\n\n\n\n"
            +"International Community Manager"
            +"\n\n"
            +"QM Project Manager"
            +"\n\n"
            +"Junior QM Manager"
            +"\n\n"
            +"Usability Analyst"
            +"\n\n"
            +"1st Localization Project Lead"
            +"\n\n"
            +"2nd Localization Project Lead"
            +"\n\n"
            +"German Translator"
            +"\n\n"
            +"French Translators"
            +"\n\n\n\n"
            +"Spanish Translators"
            +"\n\n\n\n"
            +"Turkish Translators"
            +"\n\n\n"
            +"Italian Translators"
            +"\n\n\n\n\n"
            +"Polish Translators"
            +"\n\n\n\n"
            +"Russian Translators"
            +"\n\n\n"
            +"Language Quality Assurance"
            +"\n\n\n\n"
            +"Licensing"
            +"\n\n"
            +"Senior VP Ventures"
            +"\n\n"
            +"VP and GM Interactive"
            +"\n\n"
            +"VP Video and Music"
            +"\n\n"
            +"Director Ventures"
            +"\n\n"
            +"Senior Manager Interactive"
            +"\n\n"
            +"Studio Executive"
            +"\n\n"
            +"Executive Producer"
            +"\n\n"
            +"Production Services Manager"
            +"\n\n"
            +"Digital Product Manager"
            +"\n\n\n\n"
            +"Universal Partnerships & Licensing - Interactive"
            +"\n\n"
            +"VP and GM Interactive"
            +"\n\n"
            +"Senior Manager Interactive"
            +"\n\n"
            +"NBC Universal TV Consumer Products Group"
            +"\n\n"
            +"SVP"
            +"\n\n"
            +"Director, Global Consumer Products"
            +"\n\n"
            +"Manager, Production Services"
            +"\n\n"
            +"Universal Cable Productions"
            +"\n\n"
            +"SVP Current & Development"
            +"\n\n"
            +"Director Current & Development"
            +"\n\n"
            +"Director, Asset Creation Executive"
            +"\n\n\n"
            +"Syfy Ventures"
            +"\n\n"
            +"SVP Syfy Ventures"
            +"\n\n"
            +"Director, Syfy Ventures"
            +"\n\n\n"
            +"Syfy Digital"
            +"\n\n"
            +"SVP & GM"
            +"\n\n"
            +"VP Production"
            +"\n\n\n"
            +"Syfy Marketing"
            +"\n\n"
            +"SVP Marketing"
            +"\n\n"
            +"VP Brand Marketing"
            +"\n\n\n"
            +"Syfy PR"
            +"\n\n"
            +"SVP Communications, Syfy"
            +"\n\n\n"
            +"Syfy International"
            +"\n\n"
            +"VP Web Business"
            +"\n\n"
            +"Digital Product Manager"
            +"\n\n\n"
            +"Panasonic Corp. of North America"
            +"\n\n"
            +"VP Strategic Development"
            +"\n\n"
            +"Senior Marketing Manager"
            +"\n\n\n"
            +"Additional Quality Assurance"
            +"\n\n"
            +"Jalnelin Entertainment GmbH"
            +"\n\n"
            +"CEO"
            +"\n\n"
            +"QA Functionality Manager"
            +"\n\n"
            +"QA Project Lead"
            +"\n\n"
            +"Functionality Coordinator"
            +"\n\n"
            +"Functionality Testers"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n"
            +"Music"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n"
            +"Consulting"
            +"\n\n"
            +"Production Consulting"
            +"\n"
            +"Production Consulting"
            +"\n"
            +"Design Consulting"
            +"\n\n"
            +"Beta Testers"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n"
            +"Special Thanks"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n\n\n\n\n\n"
            +"\n\n\n\n\n"
            +"Copyrights"
            +"\n\n\n\n\n"
            ;
        // The prose near the end is wrapped by hand with embedded line breaks, and each wrapped
        // line is a row that titles must skip as well. Rewrapping or joining a paragraph changes
        // its row count and moves every heading after it. An entry may be written with its own
        // trailing line break or with a separate line-break literal; both join into the same text,
        // so either style works when editing.
        if(names!=null)
        names.text =
            "\n\n"
            +"Arne Vollmer"
            +"\n\n"
            +"Lukas Brenner"
            +"\n\n"
            +"Felix Haber"
            +"\n\n"
            +"Jonas Terhaar"
            +"\n\n"
            +"Tim Albers"
            +"\n\n"
            +"Ole Marquardt"
            +"\n\n"
            +"Lukas Brenner"
            +"\n\n"
            +"Nico Brandl"
            +"\n"
            +"Svenja Ottmann"
            +"\n"
            +"Dirk Haller"
            +"\n"
            +"Kai Oberle"
            +"\n"
            +"Yannick Sauer"
            +"\n\n"
            +"Bastian Kroll"
            +"\n"
            +"Malte Fiedler"
            +"\n"
            +"Hendrik Lau"
            +"\n"
            +"Oleg Varin"
            +"\n\n"
            +"Jannis Weber"
            +"\n\n"
            +"Lars Pohlmann"
            +"\n"
            +"Moritz Engel"
            +"\n"
            +"Tim Albers"
            +"\n"
            +"Fynn Rademacher"
            +"\n\n"
            +"Till Gerdes"
            +"\n\n"
            +"Lucien Marchal"
            +"\n"
            +"Connor Whitby"
            +"\n\n"
            +"Robin Kessler"
            +"\n"
            +"Benedikt Voss"
            +"\n"
            +"Timo Reinhardt"
            +"\n\n"
            +"Gregor Lindner"
            +"\n"
            +"Owen Prescott"
            +"\n\n"
            +"Dylan Harrow"
            +"\n"
            +"Pascal Wendt"
            +"\n"
            +"Ciaran Doyle"
            +"\n"
            +"Mateo Crane"
            +"\n\n\n\n\n\n"
            +"Derek Lowell"
            +"\n\n"
            +"Grant Holloway"
            +"\n"
            +"Aaron Bellamy"
            +"\n"
            +"Tessa Monroe"
            +"\n"
            +"Shawn Mercer"
            +"\n"
            +"Kyle Dunmore"
            +"\n\n"
            +"Travis Beaumont"
            +"\n"
            +"Kevin Tran"
            +"\n"
            +"Skyler Norwood"
            +"\n"
            +"Anton Belsky"
            +"\n\n"
            +"Nathan Whitlock"
            +"\n"
            +"Reid Callister"
            +"\n"
            +"Wade Fenton"
            +"\n"
            +"Calvin Ng"
            +"\n"
            +"Cody Ashworth"
            +"\n"
            +"Brett Halvorsen"
            +"\n\n"
            +"Morgan Tillery"
            +"\n"
            +"Lucia Ferrer"
            +"\n"
            +"Colin Strand"
            +"\n"
            +"Dustin Kearney"
            +"\n"
            +"Rafael Dimaano"
            +"\n"
            +"Ryan Okafor"
            +"\n"
            +"Gavin Rourke"
            +"\n\n\n\n"
            +"Trevor Banks"
            +"\n\n"
            +"Siobhan Keating"
            +"\n\n"
            +"Hector Salas"
            +"\n\n\n"
            +"Victor Reyes Jr."
            +"\n\n\n\n\n\n"
            +"Zenlevel International Ltd."
            +"\n\n\n"
            +"Gareth Pembroke"
            +"\n\n"
            +"Dominic Ashby"
            +"\n\n"
            +"Neil Crossley"
            +"\n\n"
            +"Lorbeto A/S"
            +"\n\n"
            +"Henrik S. Dahl"
            +"\n\n"
            +"Artem Volkov"
            +"\n\n"
            +"Sergei Lebedev"
            +"\n\n"
            +"Kirill Sokolov"
            +"\n\n"
            +"Yuri Petrov"
            +"\n"
            +"Gleb Morozov"
            +"\n"
            +"Vadim Zaitsev"
            +"\n\n"
            +"Boris Fedorov"
            +"\n\n"
            +"Arkady Nikitin"
            +"\n"
            +"Timur Belov"
            +"\n"
            +"Stepan Kovalev"
            +"\n\n"
            +"Ruslan Egorov"
            +"\n\n"
            +"Fyodor Antonov"
            +"\n\n"
            +"Leonid Markov"
            +"\n\n"
            +"Viktor Semenov"
            +"\n\n"
            +"Nikolai Gromov"
            +"\n"
            +"Bernard Miguel Santos"
            +"\n"
            +"Egor Maslov"
            +"\n\n"
            +"Dragan Petrovic"
            +"\n\n"
            +"Sindre Olav Haugen"
            +"\n\n"
            +"Savva Lapin"
            +"\n\n"
            +"Yaroslav Klimov"
            +"\n\n"
            +"Knut Harald Lie"
            +"\n\n"
            +"Espen Tveit"
            +"\n\n"
            +"Kenji Arvidsson"
            +"\n\n\n\n\n"
            +"Zoran Babic"
            +"\n"
            +"Jussi Lehtonen"
            +"\n"
            +"Mads Kjeldsen"
            +"\n"
            +"Eino Virtanen"
            +"\n\n\n\n"
            +"Rasmus T. Holm"
            +"\n\n\n\n\n"
            +"Howard Stein"
            +"\n\n"
            +"Gabriel Ortega"
            +"\n\n\n"
            +"Universal Music Publishing Group"
            +"\n\n"
            +"Bear McCreary"
            +"\n\n\n"
            +"Zenlevel International Ltd."
            +"\n\n"
            +"Kaveh Rostami"
            +"\n\n"
            +"Sören Hartwig"
            +"\n\n"
            +"Tariq Haddad"
            +"\n\n"
            +"Jae Park"
            +"\n\n"
            +"Zenlevel GmbH"
            +"\n\n"
            +"Ulrich Bergmann"
            +"\n\n"
            +"Konrad Ellwanger"
            +"\n"
            +"Matthias Ellwanger"
            +"\n\n"
            +"Volker Siems"
            +"\n\n"
            +"Jens-Peter Brodersen"
            +"\n\n"
            +"Sascha Wendland"
            +"\n\n"
            +"Torsten Beck"
            +"\n\n"
            +"Laurent Girard"
            +"\n\n"
            +"Rainer Tamm"
            +"\n\n"
            +"Katja Lorenz"
            +"\n\n"
            +"Nadine Kruse"
            +"\n\n"
            +"Uwe Stadler"
            +"\n\n"
            +"Duncan Fairley"
            +"\n\n"
            +"Marvin Kühn"
            +"\n\n"
            +"Nikos Petridis"
            +"\n\n"
            +"Bjarne Nissen"
            +"\n\n"
            +"Kacper Nowicki"
            +"\n\n"
            +"Dominik Raue"
            +"\n"
            +"Shannon Vaitkus"
            +"\n"
            +"Bartosz Zielinski"
            +"\n"
            +"Melanie Hartung"
            +"\n\n"
            +"Rory Callaghan"
            +"\n\n"
            +"Wei Lin"
            +"\n\n"
            +"Sönke Petersen"
            +"\n\n"
            +"Lennart Strauß"
            +"\n\n"
            +"Nikos Petridis"
            +"\n\n"
            +"Bjarne Nissen"
            +"\n\n"
            +"Georg Wallner"
            +"\n\n"
            +"Thierry Lambert"
            +"\n"
            +"Céline Moreau"
            +"\n"
            +"Olivier Dumas"
            +"\n\n"
            +"Carmen Ruiz"
            +"\n"
            +"Diego Navarro"
            +"\n"
            +"Marta Jiménez"
            +"\n\n"
            +"Emre Yilmaz"
            +"\n"
            +"Zeynep Aylin Kaya"
            +"\n\n"
            +"Lorenzo Bianchi"
            +"\n"
            +"Giulia Romano"
            +"\n"
            +"Elisa Conti"
            +"\n"
            +"Sara Ricci"
            +"\n\n"
            +"Agnieszka Wrobel"
            +"\n"
            +"Magdalena Wozniak"
            +"\n"
            +"Piotr Kaminski"
            +"\n\n"
            +"Olga Winter"
            +"\n"
            +"Mikhail Sorokin"
            +"\n\n"
            +"Heather Quinlan"
            +"\n\n\n\n"
            +"NBC Universal, Inc. and Syfy, Inc."
            +"\n\n"
            +"Douglas Whitmore"
            +"\n\n"
            +"Stuart Pennington"
            +"\n\n"
            +"Denise Carver"
            +"\n\n"
            +"Terrence Yuen"
            +"\n\n"
            +"Wesley Granger"
            +"\n\n"
            +"Glenn Hartman"
            +"\n\n"
            +"Randall Sikes"
            +"\n\n"
            +"Curtis Bloom"
            +"\n\n"
            +"Brianna Foster"
            +"\n\n\n\n\n\n"
            +"Stuart Pennington"
            +"\n\n"
            +"Wesley Granger"
            +"\n\n\n\n"
            +"Lauren Aho"
            +"\n\n"
            +"Javier Montoya"
            +"\n\n"
            +"Curtis Bloom"
            +"\n\n\n\n"
            +"Nicole Barrett"
            +"\n\n"
            +"Glenn Hartman"
            +"\n\n"
            +"Allison Kerr"
            +"\n\n\n\n\n"
            +"Douglas Whitmore"
            +"\n\n"
            +"Terrence Yuen"
            +"\n\n\n\n\n"
            +"Spencer Dunleavy"
            +"\n\n"
            +"Darnell Hayes"
            +"\n\n\n\n\n"
            +"Preston Ward"
            +"\n\n"
            +"Gloria Medina"
            +"\n\n\n\n\n"
            +"Bethany Larkin"
            +"\n\n\n\n\n"
            +"Ethan Moss"
            +"\n\n"
            +"Brianna Foster"
            +"\n\n\n\n\n"
            +"Louis Cardone"
            +"\n\n"
            +"Todd Harrigan"
            +"\n\n\n\n\n\n\n"
            +"Ingo Brandt"
            +"\n\n"
            +"Camille Vasseur"
            +"\n\n"
            +"Rolf Gerber"
            +"\n\n"
            +"Gernot Pichler"
            +"\n\n"
            +"Karim Benali\n" +
"Birte Hollander\n" +
"Paola Greco\n" +
"Jörg Ebeling\n" +
"Arnd Tiedemann\n" +
"Callum Reeves\n" +
"Iker Etxeberria Sola\n" +
"Baptiste Roux\n" +
"Detlef Haas\n" +
"Manon Lefort\n" +
"Anna-Lena Bäcker\n" +
"Frederik Lange\n" +
"Leon Brückner\n" +
"Julius Sander\n" +
"Faisal Rahman\n" +
"Declan Burke\n" +
"Mathis Carpentier" +
"\n" + 
"\n" +
"“BATTLESTAR GALACTICA MAIN TITLE (SEASON 1)”\n" +
"Words and Music by Richard Kendall Gibbs,\n" +
"Bear McCreary\n" +
"(c) SONGS OF UNIVERSAL, INC. ON BEHALF OF MUSIC\n" +
"OF SCI FI NETWORK LLC / UNIVERSAL MU SIC CORP.\n" +
"ON BEHALF OF SCI-FI CHANNEL PUBL., LLC (ASCAP,\n" +
"BMI) / 100.000% INTEREST THROUGHOUT THE WORLD" +
"\n" + 
"\n" +
"“BLACK MARKET”\n" +
"Words and Music by Bear McCreary\n" +
"(c) SONGS OF UNIVERSAL, INC. ON BEHALF OF SCI-FI\n" +
"CHANNEL PUBL., LLC (ASCAP) / 100.000% INTEREST\n" +
"THROUGHOUT THE WORLD" + 
"\n" + 
"\n" +
"“PRELUDE TO WAR”\n" +
"Words and Music by Bear McCreary\n" +
"(c) SONGS OF UNIVERSAL, INC. ON BEHALF OF SCI-FI\n" +
"CHANNEL PUBL., LLC (ASCAP) / 100.000% INTEREST\n" +
"THROUGHOUT THE WORLD" +
"\n" + 
"\n" +
"“SOMETHING DARK IS COMING”\n" +
"Words and Music by Bear McCreary\n" +
"(c) SONGS OF UNIVERSAL, INC. ON BEHALF OF SCI-FI\n" +
"CHANNEL PUBL., LLC (ASCAP) / 100.000% INTEREST\n" +
"THROUGHOUT THE WORLD" + 
"\n" +
"\n" +
"“STORMING NEW CAPRICA”\n" +
"Words and Music by Bear McCreary\n" +
"(c) SONGS OF UNIVERSAL, INC. ON BEHALF OF SCI-FI\n" +
"CHANNEL PUBL., LLC (ASCAP) / 100.000% INTEREST\n" +
"THROUGHOUT THE WORLD" +
"\n" +
"\n" +
"International Rights Secured.\n" +
"Not for broadcast transmission.\n" +
"All rights reserved. DO NOT DUPLICATE." +
"\n" +
"\n" +
"WARNING: It is a violation of Federal Copyright\n" +
"Law to synchronize this Video Game with video tape\n" +
"or film, or to print the Composition(s) embodied\n" +
"on this Video Game in the form of standard music\n" +
"notation, without the express written permission\n" +
"of the copyright owner." +
"\n" +
"\n" +
"\n" +
"\n" +
"\n" +
"Trent Ellison" +
"\n" +
"Brody Sinclair" +
"\n" +
"Eirik Haugland" + 
"\n" +
"\n" +
"Fabio Marino" +
"\n" +
"Jared Costa" +
"\n" +
"Logan Pryor" +
"\n" +
"Miles Easton" +
"\n" +
"Kieran Walsh" +
"\n" +
"Wout Peeters" +
"\n" +
"Harold Grimes Jr." +
"\n" +
"Matías Acosta" +
"\n" +
"Dietmar Rohde" +
"\n" +
"Alden Rei Cho" +
"\n" +
"Scott Kimball" +
"\n" +
"Jiri Novak" +
"\n" +
"Hauke Lindemann" +
"\n" +
"Ruud De Wit" +
"\n" +
"Hamish Fraser" +
"\n" +
"Gunnar Hesse" +
"\n" +
"Milan Horak" +
"\n" +
"Angus Dunbar" +
"\n" +
"Ewald Brink" +
"\n" +
"Tobin Fong" +
"\n" +
"Clifford Hale" +
"\n" +
"Warren Pike" +
"\n" +
"R.K. Ellis" +
"\n" +
"Andrei Popescu" +
"\n" +
"Milos Stankovic" +
"\n" +
"Gilbert Fournier" +
"\n" + 
"Kilian Hofer" + 
"\n" + 
"Rhys Evans" +
"\n" +
"Morris Tate" +
"\n" +
"Remy Dubois" +
"\n" +
"Tadeusz Lis" +
"\n" +
"Sorin Ionescu" +
"\n" +
"Ronan Gilmore" +
"\n" +
"Lasse Mikkelsen" +
"\n" +
"\n" +
"Thanks go to our families, all our loved ones\n" +
"and anyone we have forgotten to include in above\n" +
"list. Very special thanks for the great support\n" +
"and productive advice go to Ronald D. Moore and his\n"+
"creative team. Even more thanks to the fans of BSG,\n"+
"our Beta crowd and the folks from Battlestarwiki.com\n"+
"for compiling such an elaborate database. Special\n"+
"thanks to the people of Malta, the United States,\n"+
"Germany, Norway and Russia, who supported this project\n"+
"by making us feel at home when travelling." +
"\n" + 
"\n" +
"A mantra for all the airline crews who helped us\n" +
"ascend the next level in the “Zen of Flying”.\n"+
"Remember: “If your vest fails to inflate or deflates,\n"+
"it can be inflated via the inflation tubes”." +
"\n" +
"\n" +
"And further special thanks to: Gordon Fitch,\n"+
"Ines Radke, Marisol Vega, Quentin Marsh,\n"+
"Jens-Uwe Kortmann, Severin Block, Megan Shaw,\n"+
"Reinhard Vogt, Kurt Lemke, Rory Callaghan,\n"+
"Walter Brandauer, Norman Quigley.\n"+
"Your support and belief in the project\n"+
"made all the difference!" +
"\n" +
"\n" +
"Following companies were involved in creating this game\n" +
"Lorbeto AS, Zenlevel International Ltd., Zenlevel GmbH,\n"+
"NBC Universal Inc., Universal Cable Productions, Universal\n" +
"Music, SyFy Inc., PanasonicCorp., RentaNix Inc., Jalnelin\n" +
"Entertainment GmbH, QUALALIA Game Labs Inc., Unity Technologies.\n" +
"\n" +
"\n" +
"\n" +
"Battlestar Galactica Online © Zenlevel International\n"+
"Services Ltd. Developed by Lorbeto AS. All rights\n"+
"reserved. All trademarks are property of their respective\n"+
"owners.\n"+
"\n";



// Assigned last and independently of the two columns. The closing dashed line is part of the
// constant text, like everything else here.
if(thanks!=null)
       thanks.text =

             "BATTLESTAR GALACTICA © UNIVERSAL NETWORK\n"+
"TELEVISION LLC. LICENSED BY NBC UNIVERSAL\n"+
"TELEVISION CONSUMER PRODUCTS GROUP 2010.\n"+
"ALL RIGHTS RESERVED.\n"+
"\n"+
"Based on a story and characters created by Ronald\n"+
"D. Moore and David Eick.\n"+
"\n"+
"The story, the events\n"+
"and characters of this game are entirely fictitious.\n"+
"Any similarities to existing people, places and/or\n"+
"events are purely coincidental and unintentional.\n" +
"\n" +
"No hybrids were harmed creating this game.\n" +
"\n" +
"SO SAY WE ALL!\n"+
"---------------------------------------------------------"
            ;
    }
}
