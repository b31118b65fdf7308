/*
 * Item card document that adds item-specific fields to the object card. GetComment prefers
 * nameCylon over the base label. GetTooltip extends the base tooltip with one line for each
 * non-empty string or positive number, then a Price block with one line per price key and amount.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Loaders
{
    public class JItemCard : JObjectCard
    {

        [Json.JsonField(JsonName = "Object")]
        public string objectName;

        [Json.JsonField(JsonName = "NameCylon")]
        public string nameCylon;

        [Json.JsonField(JsonName = "ShortDescription")]
        public string shortDescr;

        [Json.JsonField(JsonName = "Type")]
        public string type;

        [Json.JsonField(JsonName = "Sorting")]
        public string sorting;

        [Json.JsonField(JsonName = "SortWeight")]
        public int sortweight;

        [Json.JsonField(JsonName = "Price")]
        public Dictionary<string, int> price;

        [Json.JsonField(JsonName = "Size")]
        public int size;

        [Json.JsonField(JsonName = "Class")]
        public string className;


        /// <summary>
        /// The base GetTooltip calls this virtual method, so a non-empty nameCylon also becomes the
        /// tooltip's Name line.
        /// </summary>
        public override string GetComment()
        {
            if (!string.IsNullOrEmpty(nameCylon))
                return nameCylon;
            return base.GetComment();
        }

        public override string GetTooltip()
        {
            var sb = new StringBuilder();
            sb.Append(base.GetTooltip());
            if (!string.IsNullOrEmpty(shortDescr))
                sb.Append("Short Description: " + shortDescr + "\n");
            if (!string.IsNullOrEmpty(objectName))
                sb.Append("Object: " + objectName + "\n");
            if (!string.IsNullOrEmpty(type))
                sb.Append("Type: " + type + "\n");
            if (!string.IsNullOrEmpty(sorting))
                sb.Append("Sorting: " + sorting + "\n");
            // Zero or negative weight and size are treated as unset and left out.
            if (sortweight > 0)
                sb.Append("Weight: " + sortweight + "\n");
            if (size > 0)
                sb.Append("Size: " + size + "\n");
            if (!string.IsNullOrEmpty(className))
                sb.Append("Class: " + className + "\n");
            // Example: a price dictionary {a: 5} adds a blank line, "Price:", " a: 5" and a
            // closing blank line.
            if (price != null && price.Count > 0)
            {
                sb.Append("\nPrice:\n");
                foreach (var t in price.Keys)
                {
                    sb.Append(" " + t + ": " + price[t] + "\n");
                }
                sb.Append("\n");
            }
            return sb.ToString();
        }
    }
}
