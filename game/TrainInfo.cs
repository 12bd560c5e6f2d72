/*
 * Maps an engine number to a fixed, multi-line text of facts about that engine, for display in a
 * train chooser. TrainDescription tests the number against one constant per branch, builds that
 * branch's string from literals (sometimes over two or three concatenation steps) and returns it.
 * Nothing is cached and no field is read or written, so calls can come in any order and any number
 * of times. The TrainInformation array sits beside this code but the description method never
 * touches it.
 */
using UnityEngine;

//Information of every engine in engine order, and the description shown for each
public class TrainInfo : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class assigns or reads this array; as a public field of a MonoBehaviour it
    /// can be filled in the Unity Inspector. TrainDescription never checks its length, so no code
    /// ties the number of entries here to the 24 engine numbers that have a description.
    /// </summary>
    public EngineInfo[] TrainInformation;

    //Description of an engine for the train chooser
    public string TrainDescription(int SelectedEngine)
    {
        // Stays null unless a branch matches. The branches cover exactly the numbers 0 to 23, so
        // -1 or 24 falls through every test and the method returns null, which a caller must
        // handle before showing or measuring the text.
        string Description = null;

        // The tests are in no numeric order (4, then 1, 11, 17 and so on), but every number
        // appears in only one test. Order therefore changes how many comparisons run, never which
        // text is returned. In every text, the two newlines after the title leave a blank line,
        // and the leading space on most later lines is part of what is shown.
        if (SelectedEngine == 4)
        {
            // One expression made only of literals, so the whole text is a single constant. Engine
            // 4 gives a title, a blank line and nine fact lines, the last of which has no trailing
            // newline.
            Description =
               "Lyudinovo TGM3 \n\n" +
               " Builder: Lyudinovo (USSR), Fablok(Poland)\n" +
               " Build Date: 1963-1966\n" +
               " Length: 12,600 mm (500 in)\n" +
               " Gauge: 1,435 mm (4 ft 8 1⁄2 in)\n" +
               "Weight: 70T\n" +
               " Engine Type: Diesel Four-Stroke\n" +
               " Operated By: PKP (Poland)\n" +
               " Total Produced: 56\n" +
               " Alternative Deisgnations: SM15, Ls750H, 12D";

        }
        else if (SelectedEngine == 1)
        {
            // The builder entry contains its own newline, so for engine 1 that one entry spans two
            // displayed lines.
            Description =
               "GE C36-7i \n\n" +
               " Builder: GE Transportation Systems\n GE do Brazil\n" +
               " Build Date: 1978–1989\n" +
               " Total Produced: 599\n" +
               "Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n" +
               " Operated in: North America, Australia, Mexico, Estonia, China";
        }
        else if (SelectedEngine == 11)
        {
            Description =
               "EMD GP38 \n\n" +
               " Builder: GM Electro-Motive Division (EMD) \n" +
               " Build Date: 1966 – 1971\n" +
               " Total Produced: 706 \n" +
               "Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n" +
               " Cylinders: V16\n" +
               " Power Output: 2,000 hp (1.49 MW)\n" +
               " Operated in: North America";

        }
        else if (SelectedEngine == 17)
        {
            // This text ends with a newline, so it carries a trailing empty line. Other branches
            // end without one, so code that trims or counts lines will meet both forms.
            Description =
               "NYC Hudson\n\n" +
               " Hudsons J-3 with a streamlined Casing\n" +
               " Build Date: 1937–1938\n" +
               " Total Produced: 10 (Streamlined Casing)\n" +
               "Configuration: 4-6-4\n" +
               " Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n" +
               " Operated in: North America \n";
        }
        else if (SelectedEngine == 14)
        {
            // Engine 14 is built in two steps. This first part ends in a newline followed by a
            // space, so the appended speed line starts with that space.
            Description =
               "Passenger Diesel Locomotive TE7\n\n" +
               " Operated in: USSR\n" +
               " Builder: Peresvet Company of St. Petersburg\n" +
               " Build Date:1957- \n ";
            // The += joins the two parts into a new string at run time. The result matches what
            // one longer expression would give; only the point where concatenation happens
            // differs.
            Description +=
               "Top Speed: 140 kph\n" +
               " Weight: 127T\n" +
               " Power Output: 2,000 hp\n" +
               " Main Use: Express Passenger Trains";
        }
        else if (SelectedEngine == 5)
        {
            Description =
               "EMD SD40-1 \n\n" +
               " Builder: GM Electro-Motive Division (EMD)\n" +
               " Build Date:1966–1972\n" +
               " Total Produced: 1,268\n" +
               "Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n" +
               " Length: 65 ft 8 in (20.02 m)\n" +
               " Width: 10 ft 0 in (3.05 m)\n" +
               " Height: 15 ft 5 1⁄4 in (4.71 m)\n";
            Description +=
               "Weight: 360,000 lb (160,000 kg)\n" +
               " Cylinders: V16 \n" +
               " Top Speed: 83 mph (134 km/h) \n" +
               " Power Output: 3,000 hp (2,240 kW)";
        }
        else if (SelectedEngine == 6)
        {
            Description =
              "Hudson J-1 4-6-4 \n\n" +
              " Named Hudson, after the Hudson River.\n" +
              " Build to meet demand for faster longer, heavier trains \n\n" +
              " Build Date: 1927–1931\n" +
              " Configuration: 4-6-4\n" +
              " Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n" +
              " Total Produced: 205";

        }
        else if (SelectedEngine == 7)
        {
            // TrainDescription(7) runs three steps. This part ends with the speed line and its
            // newline, the next adds the power line, and the third adds the engine, gauge and a
            // list of places. An inner newline in that list splits it over two lines, and the text
            // ends with a trailing newline.
            Description =
                "Diesel Passenger Locomotive TEP70\n\n" +
                " Build Date: 1973 to Current\n" +
                " Builder: Builder: Kolomensky Zavod\n" +
                " Weight: 135T\n" +
                " Top Speed: 160 km/h (100 mph)\n";
            Description +=
                " Power: 2964 kW (4000HP)\n";
            Description +=
                   "Engine: Kolomna type 2A-5D49, 4 stroke V16\n" +
                   " Gauge: 1520 mm (5 ft)\n" +
                   " Operated In: Russia, Ukraine, Belarus, Estonia, \n" +
                   "Latvia, Lithuania, and Kazakhstan\n";
        }
        else if (SelectedEngine == 8)
        {
            // Engine 8's first part ends with a newline, so the appended total starts on its own
            // line.
            Description =
                "Electric Passenger Locomotive EP1\n\n" +
                " Build Date: 1998 to 2007\n" +
                " Builder: Builder: Novocherkassk Russia\n";
            // The tab characters here separate label and value. How wide they look depends on how
            // the text component that displays them handles tabs.
            Description +=
                   "Total Produced: 381 \n" +
                   " Top speed: 140 km/h\n" +
                    " Gauge: 1520 mm \n" +
                    " Length:\t22.50 m\n" +
                    " Power output:\t4400 kW\n" +
                    " Motors: 6";
        }
        else if (SelectedEngine == 9)
        {
            // The first part ends with a newline and a space, so the appended total line begins
            // with that space.
            Description =
                "EMD SD70M\n\n" +
                " Builder: GM Electro-Motive Division (EMD) \n" +
                "Build Date: 1992 – current\n ";
            Description +=
                   "Total Produced: 1,646 \n" +
                   " Cylinders: V16\n" +
                    " Top Speed: 70 mph/112 km/h \n" +
                    " Weight: 394,000 lbs\n" +
                    " Length: 22 m";
        }
        else if (SelectedEngine == 15)
        {
            Description =
                "EMD GP30C-2\n\n" +
                " Builder: GM Electro-Motive Division (EMD) \n" +
                "Build Date: 1961 – 1963\n ";
            Description +=
                   "Total Produced: 948 \n" +
                   " Cylinders: V16\n" +
                    " Top Speed: 78 mph (126 km/h) \n" +
                    " Weight: 253,000 lb (115,000 kg)\n" +
                    " Length: 56 ft 2 in (17.12 m)";
        }
        else if (SelectedEngine == 2)
        {
            // Engine 2 has the shortest multi-step text. Traced, it is the title, a blank line,
            // the builder line, the build-date line and then " Total Produced: 105" with no
            // trailing newline.
            Description =
                "Class G 4-8-0\n\n" +
                " Builder: Brooks and Rogers \n" +
                "Build Date: 1891 - 1900\n ";
            Description +=
                   "Total Produced: 105";
        }
        else if (SelectedEngine == 0)
        {
            Description =
                "EMD F9\n\n" +
                " Builder: GM Electro-Motive Division (EMD) \n" +
                "Build Date: 1953 - 1960\n" +
                " Total Produced: 99 A, 156 B Units";
            Description +=
                "Gauge: 4 ft 8 1⁄2 in (1,435 mm) \n" +
                 " Engine:\tTwo-stroke Diesel\n" +
                    " Cylinders: V16 \n" +
                    " Top Speed: 65 mph (105 km/h)\n" +
                    " Power: 1,750 hp (1.30 MW)";
        }
        else if (SelectedEngine == 13)
        {
            Description =
                "R160 New York Subway\n\n" +
                " Builder: Kawasaki Heavy Industries \n" +
                "Build Date: 2005-2010\n" +
                " Total Produced: 1662\n ";
            Description +=
                   "Length: 60.21 feet (18.35 m)\n" +
                    " Width: 9.77 feet (2,978 mm)\n " +
                    " Height: 12.13 feet (3,697 mm)\n" +
                    " Maximum Speed: 55 mph (89 km/h) \n" +
                    " Operated In: New York City Subway";
        }
        else if (SelectedEngine == 3)
        {
            // Engine 3's first part ends in a newline. The appended lines use tabs between label
            // and value for the gauge, length, height and speed entries, while other entries use
            // colons.
            Description =
                "Skoda CHS4 Electric Locomotive\n\n" +
                " Builder: Skoda Works \n" +
                "Build Date: 1963-1972\n" +
                " Total Produced: 232 \n";
            Description +=
                   " Gauge\t1,524 mm (5 ft) \n" +
                    "Length\t19,980 mm (787 in)\n" +
                    " Height\t5,240 mm (206 in) \n" +
                    " Weight: 123 t\n" +
                    " Top Speed:\t160 km/h (99 mph)\n" +
                    " Operated In: Soviet Union, Ukraine";
        }

        else if (SelectedEngine == 10)
        {
            // Engine 10 is built in three steps, and each of the first two ends with a newline.
            // The pieces therefore join on line boundaries, and the full text is the title, a
            // blank line and eleven fact lines.
            Description =
                "GE Dash 9 \n\n" +
                " Builder: GE Transportation Systems \n" +
                " Build Date: 1993–2004 \n" +
                " Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n";
            Description +=
                "Length: 73 ft 2 in (22.30 m)\n" +
                " Width: 10 ft 3 in (3.12 m)\n" +
                " Height: 16 ft 0 in (4.88 m)\n" +
                " Weight: 425,000 lb (192,800 kilograms) \n";
            Description +=
                "Engine: Four Stroke Cycle Diesel Engine\n" +
                " Cylinders: V16 \n" +
                " Power Output: 4,400 hp (3,281 kW) \n" +
                    " Locale: North America, Brazil, Australia";
        }
        else if (SelectedEngine == 16)
        {
            // Each of the two parts of engine 16 ends or begins cleanly on a line boundary,
            // because the first part's last line ends with a newline.
            Description =
                "Amtrak P42 \n\n" +
                " Builder: GE Transportation Systems \n" +
                " Build Date: 1992–2001\n" +
                " Total Produced: 321 \n" +
                " Gauge: 4 ft 8 1⁄2 in (1,435 mm) \n";
            Description +=
                "Length: 69 ft 0 in (21.03 m)\n" +
                " Width\t10 ft 0 in (3.05 m) \n" +
                " Height: 14 ft 4 in (4.37 m)\n" +
                " Engine Type: 45° V16, Four Stroke\n" +
                " Top Speed: 110 mph (177 km/h)";
        }
        else if (SelectedEngine == 12)
        {
            // Engine 12's second part ends with a newline, so this text also carries a trailing
            // empty line.
            Description =
                "Flying Scotsman\n\n" +
                " Builder: Doncaster Railway Works\n" +
                " Build Date: 1923\n" +
                " Configuration: 4-6-2\n" +
                " Length: 70 feet (21.6 m)\n";
            Description +=
                "Height: 13 feet (4.0 m)\n" +
                " Top speed: 100 mph (161 km/h)\n" +
                " Operated: 1923-1963\n" +
                " Current Owner: National Railway Museum\n";
        }
        else if (SelectedEngine == 18)
        {
            // The numbers just after this branch, 19 and 20, are each handled on a single line.
            // Engine 19 gives only its title followed by two newlines, and engine 20 gives a title
            // and one maker line, so some returned texts are as short as one or two lines.
            Description =
                "390 Pendolino\n\n" +
                " In service: 23 July 2002 – Present\n" +
                " Manufacturer: Alstom (Fiat)\n" +
                " Number Built: 57\n ";
            Description +=
                   "Length\t25.1 m (82 ft 4 in) Cab Cars \n" +
                    " Width: 2.73 m (8 ft 11 in)\n" +
                    " Height: 3.56 m (11 ft 8 in)";
        }
        else if (SelectedEngine == 19)
        { Description = "1973 London Underground Tube Stock\n\n"; }
        else if (SelectedEngine == 20)
        { Description = "Path PA-5\n\n" + " Manufacturer: Kawasaki"; }
        else if (SelectedEngine == 21)
        {
            // Engine 21's first part ends with a newline, so its appended cylinder, power and
            // place lines each start a new line. The last of them uses a tab after its label.
            Description =
                "ALCO S-3\n\n" +
                " Manufacturer: ALCO \n" +
                " Build Date: February 1950 – November 1953\n" +
                " Total Produced: 292 \n" +
                " Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n";
            Description +=
                "Cylinders Straight: 6\n" +
                " Power Output: 660 hp (490 kW)\n" +
                " Locale\tNorth America, Brazil, United Kingdom\n";
        }
        else if (SelectedEngine == 22)
        {
            // Engine 22 follows the same two-step shape as engine 21, with both parts ending in a
            // newline.
            Description =
                "EMD SD7\n\n" +
                " Manufacturer: GM Electro-Motive Division \n" +
                " Build Date: 1952 - 1953\n" +
                " Total Produced: 188 \n" +
                " Gauge: 4 ft 8 1⁄2 in (1,435 mm)\n";
            Description +=
                "Cylinders V16\n" +
                " Power Output: 1500 hp (1.12MW)\n" +
                " Locale:United States\n";
        }
        else if (SelectedEngine == 23)
        {
            // Engine 23's second part has a newline followed by a space, and the next literal
            // starts with a space. The power line therefore shows two leading spaces.
            Description =
                "GE ES44DC(Evolution Series)\n\n" +
                " GM Electro-Motive Division \n" +
                " Build Date: 2003 - Present\n" +
                " Length: 73 ft 2 in (22.30 m)\n";
            Description +=
                "Engine type: 4-stroke diesel engine\n" +
                " Cylinders: V12\n " +
                " Power Output: 4,400 hp (3,280 kW)\n" +
                " Nicknames\tGEVO, Roarer";
        }

        // Returns the matching branch's text, or null when nothing matched. Branches that are a
        // single literal expression give a constant string. Branches that use += build a new
        // string on every call, so repeated calls give equal but distinct string objects.
        return Description;
    }
}
