/*
 * A fixed lookup table of US states, along with the District of Columbia and Puerto Rico, each
 * mapped to a list of its place names. The lists are kept in the order written and include place
 * kinds such as "CDP", "town", "village" and "(balance)" as part of the name. Because it is a
 * plain public field, the table can be read directly by any code in the program without creating
 * an instance.
 */
using System.Collections.Generic;

namespace JaltaBex.Shared.Bl
{
    public static class Usa
    {
        /// <summary>
        /// Keys are exact state names compared with the default case-sensitive comparer, so a
        /// lookup with the indexer on a name that is not a key throws KeyNotFoundException, while
        /// TryGetValue returns false. Place names are not unique across states: for example,
        /// "Portland" appears under both Maine and Oregon, and "Glendale" under both Arizona and
        /// California, so a place name alone does not identify its state. Some states list a single
        /// place, such as Alaska and Delaware. The field is not readonly, and the dictionary and
        /// its lists can be changed, so any change made through it is seen by every later reader in
        /// the process.
        /// </summary>
        public static Dictionary<string, List<string>> States = new Dictionary<string, List<string>>()
        {
    { "Alabama", new List<string>() { "Birmingham", "Montgomery", "Mobile", "Huntsville", "Tuscaloosa", "Hoover", "Dothan", "Decatur", "Auburn" } },
    { "Alaska", new List<string>() { "Anchorage municipality" } },
    { "Arizona", new List<string>() { "Phoenix", "Tucson", "Mesa", "Chandler", "Glendale", "Scottsdale", "Gilbert town", "Tempe", "Peoria", "Surprise", "Yuma", "San Tan Valley CDP", "Avondale", "Casas Adobes CDP", "Flagstaff", "Goodyear", "Lake Havasu City", "Buckeye town", "Catalina Foothills CDP" } },
    { "Arkansas", new List<string>() { "Little Rock", "Fort Smith", "Fayetteville", "Springdale", "Jonesboro", "North Little Rock", "Conway", "Rogers", "Pine Bluff" } },
    { "California", new List<string>() { "Los Angeles", "San Diego", "San Jose", "San Francisco", "Fresno", "Sacramento", "Long Beach", "Oakland", "Bakersfield", "Anaheim", "Santa Ana", "Riverside", "Stockton", "Chula Vista", "Fremont", "Irvine", "San Bernardino", "Modesto", "Oxnard", "Fontana", "Moreno Valley", "Glendale", "Huntington Beach", "Santa Clarita", "Garden Grove", "Santa Rosa", "Oceanside", "Rancho Cucamonga", "Ontario", "Lancaster", "Elk Grove", "Palmdale", "Corona", "Salinas", "Pomona", "Torrance", "Hayward", "Escondido", "Sunnyvale", "Pasadena", "Orange", "Fullerton", "Thousand Oaks", "East Los Angeles CDP", "Visalia", "Simi Valley", "Concord", "Roseville", "Santa Clara", "Vallejo", "Victorville", "El Monte", "Berkeley", "Downey", "Costa Mesa", "Inglewood", "San Buenaventura (Ventura)", "West Covina", "Norwalk", "Carlsbad", "Fairfield", "Richmond", "Murrieta", "Burbank", "Antioch", "Daly City", "Temecula", "Santa Maria", "El Cajon", "Rialto", "San Mateo", "Compton", "Clovis", "South Gate", "Vista", "Mission Viejo", "Vacaville", "Arden-Arcade CDP", "Carson", "Hesperia", "Redding", "Santa Monica", "Westminster", "Santa Barbara", "Chico", "Whittier", "Newport Beach", "San Leandro", "Hawthorne", "San Marcos", "Citrus Heights", "Alhambra", "Tracy", "Livermore", "Buena Park", "Lakewood", "Merced", "Hemet", "Chino", "Menifee", "Lake Forest", "Napa", "Redwood City", "Bellflower", "Indio", "Tustin", "Baldwin Park", "Chino Hills", "Mountain View", "Alameda", "Upland", "Folsom", "San Ramon", "Pleasanton", "Lynwood", "Union City", "Apple Valley town", "Redlands", "Turlock", "Perris", "Manteca", "Milpitas", "Redondo Beach", "Davis", "Camarillo", "Yuba City", "Rancho Cordova", "Palo Alto", "Yorba Linda", "Walnut Creek", "South San Francisco", "San Clemente", "Florence-Graham CDP", "Pittsburg", "Laguna Niguel", "Pico Rivera", "Montebello", "Lodi", "Carmichael CDP", "Madera", "Castro Valley CDP", "Monterey Park", "La Habra", "Santa Cruz", "Encinitas", "Tulare", "Gardena", "National City", "Cupertino", "Huntington Park", "Petaluma", "San Rafael", "South Whittier CDP", "La Mesa", "Rocklin", "Arcadia", "Diamond Bar", "Woodland", "Fountain Valley", "Porterville", "Paramount", "Hacienda Heights CDP", "Hanford", "Rosemead", "Eastvale CDP", "Santee", "Highland", "Delano", "Colton", "Novato", "Lake Elsinore", "Brentwood", "Yucaipa", "Cathedral City", "Watsonville", "Placentia", "Glendora", "Cerritos", "Rowland Heights CDP" } },
    { "Colorado", new List<string>() { "Denver", "Colorado Springs", "Aurora", "Fort Collins", "Lakewood", "Thornton", "Pueblo", "Arvada", "Westminster", "Centennial", "Boulder", "Highlands Ranch CDP", "Greeley", "Longmont", "Loveland", "Grand Junction", "Broomfield" } },
    { "Connecticut", new List<string>() { "Bridgeport", "New Haven", "Hartford", "Stamford", "Waterbury", "Norwalk", "Danbury", "New Britain", "West Hartford CDP", "Meriden", "Bristol", "West Haven", "Stratford CDP", "Milford  (balance)", "East Hartford CDP" } },
    { "Delaware", new List<string>() { "Wilmington" } },
    { "District of Columbia", new List<string>() { "Washington" } },
    { "Florida", new List<string>() { "Jacksonville", "Miami", "Tampa", "St. Petersburg", "Orlando", "Hialeah", "Tallahassee", "Fort Lauderdale", "Port St. Lucie", "Pembroke Pines", "Cape Coral", "Hollywood", "Gainesville", "Miramar", "Coral Springs", "Clearwater", "Miami Gardens", "Brandon CDP", "Palm Bay", "West Palm Beach", "Pompano Beach", "Spring Hill CDP", "Lakeland", "Davie town", "Miami Beach", "Lehigh Acres CDP", "Deltona", "Plantation", "Sunrise", "Boca Raton", "Town 'n' Country CDP", "Alafaya CDP", "Largo", "Melbourne", "Kendall CDP", "Palm Coast", "Deerfield Beach", "Riverview CDP", "Boynton Beach", "Lauderhill", "Weston", "Fort Myers", "Daytona Beach", "Delray Beach", "Homestead", "Tamarac", "Pine Hills CDP", "Fountainebleau CDP", "Kissimmee", "North Miami", "Palm Harbor CDP", "North Port", "Wellington village", "Ocala", "Kendale Lakes CDP", "Port Orange", "Tamiami CDP", "Jupiter town", "Port Charlotte CDP", "Sanford", "Margate", "Poinciana CDP", "Coconut Creek", "Pensacola", "Sarasota", "The Villages CDP", "The Hammocks CDP", "Bradenton", "Pinellas Park" } },
    { "Georgia", new List<string>() { "Atlanta", "Augusta-Richmond County consolidated government (balance)", "Columbus", "Savannah", "Athens-Clarke County unified government (balance)", "Sandy Springs", "Macon", "Roswell", "Albany", "Johns Creek", "Warner Robins", "Alpharetta", "Marietta", "Valdosta", "Smyrna" } },
    { "Hawaii", new List<string>() { "Urban Honolulu CDP", "East Honolulu CDP" } },
    { "Idaho", new List<string>() { "Boise City", "Nampa", "Meridian", "Idaho Falls", "Pocatello" } },
    { "Illinois", new List<string>() { "Chicago", "Aurora", "Rockford", "Joliet", "Naperville", "Springfield", "Peoria", "Elgin", "Waukegan", "Cicero town", "Champaign", "Bloomington", "Decatur", "Arlington Heights village", "Evanston", "Schaumburg village", "Bolingbrook village", "Palatine village", "Skokie village", "Des Plaines", "Orland Park village", "Tinley Park village", "Oak Lawn village", "Berwyn", "Mount Prospect village", "Wheaton", "Normal town", "Hoffman Estates village", "Oak Park village" } },
    { "Indiana", new List<string>() { "Indianapolis  (balance)", "Fort Wayne", "Evansville", "South Bend", "Hammond", "Bloomington", "Gary", "Carmel", "Fishers town", "Muncie", "Lafayette", "Terre Haute", "Anderson", "Noblesville", "Elkhart", "Greenwood" } },
    { "Iowa", new List<string>() { "Des Moines", "Cedar Rapids", "Davenport", "Sioux City", "Waterloo", "Iowa City", "Council Bluffs", "Ames", "Dubuque", "West Des Moines" } },
    { "Kansas", new List<string>() { "Wichita", "Overland Park", "Kansas City", "Topeka", "Olathe", "Lawrence", "Shawnee", "Manhattan" } },
    { "Kentucky", new List<string>() { "Louisville/Jefferson County metro government (balance)", "Lexington-Fayette urban county", "Bowling Green", "Owensboro" } },
    { "Louisiana", new List<string>() { "New Orleans", "Baton Rouge", "Shreveport", "Metairie CDP", "Lafayette", "Lake Charles", "Kenner", "Bossier City" } },
    { "Maine", new List<string>() { "Portland" } },
    { "Maryland", new List<string>() { "Baltimore", "Columbia CDP", "Germantown CDP", "Silver Spring CDP", "Waldorf CDP", "Glen Burnie CDP", "Ellicott City CDP", "Frederick", "Dundalk CDP", "Rockville", "Bethesda CDP", "Gaithersburg", "Towson CDP", "Bowie" } },
    { "Massachusetts", new List<string>() { "Boston", "Worcester", "Springfield", "Lowell", "Cambridge", "New Bedford", "Brockton", "Quincy", "Lynn", "Fall River", "Newton", "Lawrence", "Somerville", "Framingham CDP", "Haverhill", "Waltham", "Malden", "Brookline CDP", "Medford", "Taunton", "Chicopee", "Weymouth Town", "Revere", "Peabody" } },
    { "Michigan", new List<string>() { "Detroit", "Grand Rapids", "Warren", "Sterling Heights", "Lansing", "Ann Arbor", "Flint", "Dearborn", "Livonia", "Westland", "Troy", "Farmington Hills", "Kalamazoo", "Wyoming", "Southfield", "Rochester Hills", "Taylor", "St. Clair Shores", "Pontiac", "Dearborn Heights", "Royal Oak", "Novi", "Battle Creek", "Saginaw" } },
    { "Minnesota", new List<string>() { "Minneapolis", "St. Paul", "Rochester", "Duluth", "Bloomington", "Brooklyn Park", "Plymouth", "St. Cloud", "Eagan", "Woodbury", "Maple Grove", "Coon Rapids", "Eden Prairie", "Burnsville", "Blaine", "Lakeville", "Minnetonka", "Apple Valley" } },
    { "Mississippi", new List<string>() { "Jackson", "Gulfport", "Southaven" } },
    { "Missouri", new List<string>() { "Kansas City", "St. Louis", "Springfield", "Independence", "Columbia", "Lee's Summit", "O'Fallon", "St. Joseph", "St. Charles", "Blue Springs", "St. Peters", "Florissant", "Joplin" } },
    { "Montana", new List<string>() { "Billings", "Missoula", "Great Falls" } },
    { "Nebraska", new List<string>() { "Omaha", "Lincoln", "Bellevue" } },
    { "Nevada", new List<string>() { "Las Vegas", "Henderson", "Reno", "Paradise CDP", "North Las Vegas", "Sunrise Manor CDP", "Spring Valley CDP", "Enterprise CDP", "Sparks", "Carson City" } },
    { "New Hampshire", new List<string>() { "Manchester", "Nashua" } },
    { "New Jersey", new List<string>() { "Newark", "Jersey City", "Paterson", "Elizabeth", "Toms River CDP", "Trenton", "Clifton", "Camden", "Passaic", "Union City", "East Orange", "Bayonne", "Vineland", "New Brunswick", "Lakewood CDP", "Perth Amboy", "Hoboken", "Plainfield", "West New York town" } },
    { "New Mexico", new List<string>() { "Albuquerque", "Las Cruces", "Rio Rancho", "Santa Fe" } },
    { "New York", new List<string>() { "New York", "Buffalo", "Rochester", "Yonkers", "Syracuse", "Albany", "New Rochelle", "Cheektowaga CDP", "Mount Vernon", "Schenectady", "Utica", "Brentwood CDP", "Tonawanda CDP", "White Plains", "Hempstead village", "Levittown CDP", "Irondequoit CDP", "Niagara Falls", "Troy" } },
    { "North Carolina", new List<string>() { "Charlotte", "Raleigh", "Greensboro", "Winston-Salem", "Durham", "Fayetteville", "Cary town", "Wilmington", "High Point", "Greenville", "Asheville", "Concord", "Gastonia", "Jacksonville", "Rocky Mount", "Chapel Hill town", "Burlington", "Wilson" } },
    { "North Dakota", new List<string>() { "Fargo", "Bismarck", "Grand Forks" } },
    { "Ohio", new List<string>() { "Columbus", "Cleveland", "Cincinnati", "Toledo", "Akron", "Dayton", "Parma", "Canton", "Youngstown", "Lorain", "Hamilton", "Springfield", "Kettering", "Elyria", "Lakewood", "Cuyahoga Falls", "Euclid" } },
    { "Oklahoma", new List<string>() { "Oklahoma City", "Tulsa", "Norman", "Broken Arrow", "Lawton", "Edmond", "Moore", "Midwest City", "Enid" } },
    { "Oregon", new List<string>() { "Portland", "Eugene", "Salem", "Gresham", "Hillsboro", "Beaverton", "Bend", "Medford", "Springfield", "Corvallis", "Albany", "Aloha CDP" } },
    { "Pennsylvania", new List<string>() { "Philadelphia", "Pittsburgh", "Allentown", "Erie", "Reading", "Scranton", "Bethlehem", "Lancaster", "Levittown CDP", "Harrisburg" } },
    { "Puerto Rico", new List<string>() { "San Juan zona urbana", "Bayamón zona urbana", "Carolina zona urbana", "Ponce zona urbana", "Caguas zona urbana", "Guaynabo zona urbana", "Mayagüez zona urbana" } },
    { "Rhode Island", new List<string>() { "Providence", "Warwick", "Cranston", "Pawtucket" } },
    { "South Carolina", new List<string>() { "Columbia", "Charleston", "North Charleston", "Mount Pleasant town", "Rock Hill", "Greenville" } },
    { "South Dakota", new List<string>() { "Sioux Falls", "Rapid City" } },
    { "Tennessee", new List<string>() { "Memphis", "Nashville-Davidson metropolitan government (balance)", "Knoxville", "Chattanooga", "Clarksville", "Murfreesboro", "Jackson", "Johnson City", "Franklin", "Bartlett", "Hendersonville" } },
    { "Texas", new List<string>() { "Houston", "San Antonio", "Dallas", "Austin", "Fort Worth", "El Paso", "Arlington", "Corpus Christi", "Plano", "Laredo", "Lubbock", "Garland", "Irving", "Amarillo", "Grand Prairie", "Brownsville", "Pasadena", "Mesquite", "McKinney", "McAllen", "Killeen", "Waco", "Carrollton", "Beaumont", "Abilene", "Frisco", "Denton", "Midland", "Wichita Falls", "Odessa", "Round Rock", "Richardson", "Tyler", "Lewisville", "College Station", "The Woodlands CDP", "San Angelo", "Pearland", "Allen", "League City", "Longview", "Sugar Land", "Edinburg", "Mission", "Bryan", "Baytown", "Pharr", "Missouri City", "Temple", "Atascocita CDP", "Harlingen", "Flower Mound town", "North Richland Hills", "Victoria", "New Braunfels", "Mansfield", "Conroe", "Rowlett", "Spring CDP", "Port Arthur", "Euless", "DeSoto", "Cedar Park" } },
    { "Utah", new List<string>() { "Salt Lake City", "West Valley City", "Provo", "West Jordan", "Orem", "Sandy", "Ogden", "St. George", "Layton", "Millcreek CDP", "Taylorsville", "South Jordan" } },
    { "Virginia", new List<string>() { "Virginia Beach", "Norfolk", "Chesapeake", "Arlington CDP", "Richmond", "Newport News", "Alexandria", "Hampton", "Roanoke", "Portsmouth", "Suffolk", "Lynchburg", "Centreville CDP", "Dale City CDP", "Reston CDP" } },
    { "Washington", new List<string>() { "Seattle", "Spokane", "Tacoma", "Vancouver", "Bellevue", "Everett", "Kent", "Yakima", "Renton", "Spokane Valley", "Federal Way", "Bellingham", "Kennewick", "Auburn", "Marysville", "Pasco", "Lakewood", "Redmond", "Shoreline", "South Hill CDP" } },
    { "West Virginia", new List<string>() { "Charleston", "Huntington" } },
    { "Wisconsin", new List<string>() { "Milwaukee", "Madison", "Green Bay", "Kenosha", "Racine", "Appleton", "Waukesha", "Oshkosh", "Eau Claire", "Janesville", "West Allis", "La Crosse", "Sheboygan" } },
    { "Wyoming", new List<string>() { "Cheyenne", "Casper" } }
        };
    }
}
