/*
 * Picks 15 entries from a fixed pool of 100 names and stores their indexes in PlayerPrefs as a
 * semicolon-separated string, which is later parsed back into integers. shufflePlayerIndexes must
 * have stored a value before getSelectedPlayersIndexes reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Monitor : MonoBehaviour
{
   /// <summary>
   /// Indexed 0 to 99, the range that Random.Range(0, 100) draws from; some names repeat.
   /// </summary>
   public static List<string> playerNames = new List<string>()
   {
      "Jhon",
      "Chris",
      "Napolen",
      "Geraro",
      "Bunk",
      "Adult",
      "Nabeek",
      "Sundar",
      "Tina",
      "Ashlam",
      "Naymore",
      "Jack",
      "Jhon",
      "Dave",
      "Camerin",
      "Rocky",
      "Poet",
      "Chris",
      "Erac",
      "Paba",
      "Roh",
      "Angel",
      "Alsalmani",
      "Mirza",
      "Hikaru",
      "AlJassmi",
      "Almeda",
      "Deng",
      "Vlad",
      "Dan",
      "Ryat",
      "Bratman",
      "Diana",
      "Alexa",
      "Tony",
      "Enrich",
      "park",
      "Albert",
      "Ismail",
      "Rajiv",
      "Hideki",
      "Sultan",
      "Ayrto",
      "Yao",
      "Mary",
      "Elta",
      "Justy",
      "Chris",
      "Adel",
      "Scott",
      "Dave",
      "penolo",
      "jun",
      "Sebastain",
      "Hala",
      "Nita",
      "Yusuke",
      "Lubna",
      "Ronado",
      "peng",
      "Alexandez",
      "rowlan",
      "weekan",
      "Hugo",
      "Christo",
      "Kendrick",
      "agout",
      "Fransisco",
      "Bey",
      "Fredrick",
      "shaly",
      "Azhar",
      "Shinji",
      "Ayesha",
      "Pela",
      "Jintao",
      "Dmitri",
      "geldon",
      "berben",
      "byke",
      "Zayn",
      "Sinatra",
      "marks",
      "Riffle",
      "Kim",
      "Muller",
      "Ali",
      "Rahul",
      "Fujitani",
      "Mansour",
      "Joes",
      "Bingning",
      "Peter",
      "Victoriya",
      "Chris",
      "irwan",
      "Gordon",
      "Frank",
      "Paulin",
      "Xavin",
   };

   public static void shufflePlayerIndexes()
   {
      int[] indexes = new int[15];
      int repeatedIndex = 0;
      string selectedIndexStr = "";
      // i advances only on an accepted pick, so a rejected candidate is redrawn for the same slot.
      // Picks must differ mod 16 and avoid remainder SelectedFlag - 1. With SelectedFlag 3, for
      // example, 18 and 50 are always rejected, and the 15 picks use each of the other remainders
      // exactly once.
      for (int i = 0; i < 15;)
      {
         repeatedIndex = 0;
         indexes[i] = UnityEngine.Random.Range(0, 100);

         for (int j = 0; j < i; j++)
         {
            if (indexes[i] == indexes[j] || indexes[i] % 16 == indexes[j] % 16 || indexes[i] % 16 == PlayerPrefs.GetInt("SelectedFlag") - 1)
            {
               repeatedIndex = 1;
               break;
            }
         }
         // The inner loop is empty for the first pick, so the excluded remainder is checked here
         // instead.
         if (i == 0 && indexes[i] % 16 == PlayerPrefs.GetInt("SelectedFlag") - 1)
         {
            repeatedIndex = 1;
         }
         if (repeatedIndex == 1)
         {
            continue;
         }

         selectedIndexStr += indexes[i] + ";";
         i++;
      }
      PlayerPrefs.SetString("SelectedPlayerNameIndexes", selectedIndexStr);
      print("selectedIndexStr: " + selectedIndexStr);
   }

   public static List<int> getSelectedPlayersIndexes()
   {
      string selectedIndexStr = PlayerPrefs.GetString("SelectedPlayerNameIndexes");
      List<int> indexes = new List<int>();
      // The string ends in ';', so Split leaves an empty last piece that the 15-item loop never
      // reaches. An empty or shorter stored string makes the parsing or indexing throw.
      List<string> strIndexes = new List<string>(selectedIndexStr.Split(';'));
      for (int i = 0; i < 15; i++)
      {
         indexes.Add(int.Parse(strIndexes[i]));
      }
      return indexes;
   }

}
