/*
 * Defines a fixed set of six directory object classes, each pairing a schema class name with a
 * number. The private constructor stops callers from making others. Values yields the six in
 * declaration order, and FromString searches that sequence to map a name back to its instance.
 */
using System;
using System.Collections.Generic;

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    public class SchemaClassTypes
    {
        public string CN { get; set; }
        public int ClassID { get; set; }
        private SchemaClassTypes(string CN, int ClassID)
        {
            this.CN = CN;
            this.ClassID = ClassID;
        }

        public static readonly SchemaClassTypes COMPUTER = new SchemaClassTypes("Computer", 1);
        public static readonly SchemaClassTypes CONTACT = new SchemaClassTypes("Contact", 2);
        public static readonly SchemaClassTypes GROUP = new SchemaClassTypes("Group", 3);
        public static readonly SchemaClassTypes ORGANIZATIONAL_UNIT = new SchemaClassTypes("Organizational-Unit", 4);
        public static readonly SchemaClassTypes USER = new SchemaClassTypes("User", 5);
        public static readonly SchemaClassTypes PRINT_QUEUE = new SchemaClassTypes("Print-Queue", 6);

        /// <summary>
        /// Compares ignoring case under the invariant culture, so "user" or "USER" both return
        /// USER; a name that isn't among the six, or null, gives null.
        /// </summary>
        public static SchemaClassTypes FromString(string cn)
        {
            SchemaClassTypes retValue = null;
            foreach (SchemaClassTypes item in SchemaClassTypes.Values)
            {
                if (item.CN.Equals(cn, StringComparison.InvariantCultureIgnoreCase))
                {
                    retValue = item;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Each read starts a new iterator in ClassID order 1 to 6. FromString finds only what is
        /// listed here, so a new instance must be added here too.
        /// </summary>
        public static IEnumerable<SchemaClassTypes> Values
        {
            get
            {
                yield return SchemaClassTypes.COMPUTER;
                yield return SchemaClassTypes.CONTACT;
                yield return SchemaClassTypes.GROUP;
                yield return SchemaClassTypes.ORGANIZATIONAL_UNIT;
                yield return SchemaClassTypes.USER;
                yield return SchemaClassTypes.PRINT_QUEUE;
            }
        }
    }
}
