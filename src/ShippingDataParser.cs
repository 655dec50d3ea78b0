/*
 * Reads a tab-separated text asset into shipping records, each holding a noun, a target store and
 * five adjectives. Only rows whose target is one of the chosen stores are kept. The result is
 * returned and also kept as AllShippingData, which stays null until CreateShippingData runs; the
 * truck spawner waits on that condition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ShippingDataParser : MonoBehaviour
{
    [SerializeField]
    private TextAsset shippingTSV;

    private List<ShippingData> allShippingData;

    public List<ShippingData> AllShippingData { get => allShippingData; }

    public List<ShippingData> CreateShippingData(List<string> chosenStores)
    {
        // Splits on CRLF and LF line ends and drops empty lines, such as the one after a final newline.
        List<string> lineSeparation = shippingTSV.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        // Drops the first line as a header row.
        lineSeparation.RemoveAt(0);

        List<List<string>> dataArrangment = new List<List<string>>();

        // A new list on every call, so a repeat call starts again from the full filtered set.
        allShippingData = new List<ShippingData>();

        foreach (string line in lineSeparation)
        {
            // Each row needs at least seven columns: noun, target, then five adjectives. Shorter
            // rows throw.
            List<string> rowData = line.Split(new string[] { "\t" }, System.StringSplitOptions.None).ToList();
            dataArrangment.Add(rowData);

            ShippingData newShippingData = new ShippingData()
            {
                noun = rowData[0],
                target = rowData[1],
                adjectives = new List<string>()
                {
                    rowData[2],
                    rowData[3],
                    rowData[4],
                    rowData[5],
                    rowData[6]
                }
            };

            // An exact, case-sensitive match against the store names; rows for other stores are
            // parsed and then dropped.
            if (chosenStores.Contains(newShippingData.target))
            {
                allShippingData.Add(newShippingData);
            }
        }

        return allShippingData;
    }

    /// <summary>
    /// A struct, but adjectives is a list reference, so copies of one record share the same
    /// adjective list.
    /// </summary>
    public struct ShippingData
    {
        public string noun;
        public string target;
        public List<string> adjectives;
    }
}
