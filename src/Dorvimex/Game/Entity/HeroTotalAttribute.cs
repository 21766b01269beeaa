/*
 * Groups one HeroSingleAttribute per attribute type in a sorted dictionary. plusSingleAttr merges
 * new contributions into the entry of the same type, and getSingleAttr creates an empty entry when
 * one is missing. Display lines come out in key order, and clone copies every entry so the copy
 * can change independently.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class HeroTotalAttribute
    {
        public SortedDictionary<Dorvimex.Game.Utilities.AttributeType, HeroSingleAttribute> attributes = new SortedDictionary<Utilities.AttributeType, HeroSingleAttribute>();

        public HeroTotalAttribute()
        {
        }

        public void plusSingleAttr(HeroSingleAttribute singleAttr)
        {
            if (this.attributes.ContainsKey(singleAttr.attributeType))
            {
                // An existing entry is merged in place; the passed object is not stored.
                this.attributes[singleAttr.attributeType].plusToSelf(singleAttr);
            }
            else
            {
                // Stores the caller's object itself, so later merges into this type change that
                // caller's instance.
                this.attributes.Add(singleAttr.attributeType, singleAttr);
            }
        }

        public HeroSingleAttribute getSingleAttr(Utilities.AttributeType attrType)
        {
            if (this.attributes.ContainsKey(attrType))
            {
                return this.attributes[attrType];
            }

            // Looking up a missing type adds an empty entry as a side effect, which then also
            // appears in the display lines.
            HeroSingleAttribute tmpAttr = new HeroSingleAttribute();
            tmpAttr.attributeType = attrType;
            this.attributes.Add(attrType, tmpAttr);
            return tmpAttr;
        }

        public string getFullString()
        {
            List<string> singleStrList = this.getFullStringList();
            if (singleStrList.Count > 0)
            {
                // Joins the lines with newlines and no trailing newline; the count check is needed
                // because Aggregate throws on an empty list.
                return singleStrList.Aggregate((a, b) => a + "\n" + b);
            }

            return string.Empty;
        }

        public List<string> getFullStringList()
        {
            List<string> list = new List<string>();
            foreach (var singleAttr in this.attributes.Values)
            {
                list.Add(singleAttr.getDisplayString());
            }

            return list;
        }

        public HeroTotalAttribute clone()
        {
            HeroTotalAttribute clone = new HeroTotalAttribute();
            foreach (var item in this.attributes)
            {
                // Each value is cloned, so merging into the copy leaves the original's entries
                // unchanged.
                clone.attributes.Add(item.Key, item.Value.clone());
            }
            return clone;
        }
    }
}
