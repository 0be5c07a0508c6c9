/*
 * Parses mapping-file lines into RetroguardLine records and looks names up in them.
 * readTextFileToList reads a file line by line, builds a RetroguardLine from each line and keeps
 * the package, class and method entries that its flags allow. The resulting list is passed to
 * resolve, which splits a dotted name and walks it from a known base path. Package segments are
 * resolved one after another, each one extending the slash-separated path; then the class is
 * matched directly under that path and, in the longer overload, the methods directly under the
 * class. Matches come back as clones, so callers can change them without touching the loaded list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TorveTia.ValraDex.Container;
namespace TorveTia.ValraDex.Development
{
    /// <summary>
    /// One parsed mapping line. TypeName holds the directive, Original the slash-separated path,
    /// Name the last path segment, and Signature the signature token of a method line; the mapped
    /// name sits in its own property. Valid is true only for the four recognised directives.
    /// </summary>
    public class RetroguardLine : ICloneable
    {
        public RetroguardLineTypes Type { get; set; }
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string Original { get; set; }
        public string Obfuscated { get; set; }
        public string Signature { get; set; }
        public bool Valid { get; set; }

        /// <summary>
        /// Leaves every property at its default, so Valid is false; the resolvers return such an
        /// empty instance when nothing matches.
        /// </summary>
        public RetroguardLine()
        {
        }

        public RetroguardLine(string line)
        {
            // The line is split on single spaces and empty entries are kept, so two spaces in a
            // row give an empty token and shift the later ones. A line with fewer than three
            // tokens keeps its defaults, with Valid false.
            String[] split = line.Split(new string[] { " " }, StringSplitOptions.None);
            if (split != null && split.Length >= 3)
            {
                if (split[0].Equals(".class_map", StringComparison.InvariantCultureIgnoreCase))
                {
                    Type = RetroguardLineTypes.ClassMap;
                    Original = split[1];
                    Obfuscated = split[2];
                    // Name is the text after the last slash, so "com/acme/Foo" gives "Foo"; with
                    // no slash LastIndexOf returns -1 and the whole path is kept.
                    Name = Original.Substring(Original.LastIndexOf('/') + 1);
                    Valid = true;
                }
                else if (split[0].Equals(".method_map", StringComparison.InvariantCultureIgnoreCase))
                {
                    Type = RetroguardLineTypes.MethodMap;
                    Original = split[1];
                    // Method lines carry four tokens: the directive, the path, the signature and
                    // then the mapped name.
                    Signature = split[2];
                    Obfuscated = split[3];
                    Name = Original.Substring(Original.LastIndexOf('/') + 1);
                    Valid = true;
                }
                else if (split[0].Equals(".package_map", StringComparison.InvariantCultureIgnoreCase))
                {
                    Type = RetroguardLineTypes.PackageMap;
                    Original = split[1];
                    Obfuscated = split[2];
                    Name = Original.Substring(Original.LastIndexOf('/') + 1);
                    Valid = true;
                }
                else if (split[0].Equals(".field_map", StringComparison.InvariantCultureIgnoreCase))
                {
                    Type = RetroguardLineTypes.FieldMap;
                    Original = split[1];
                    Obfuscated = split[2];
                    Name = Original.Substring(Original.LastIndexOf('/') + 1);
                    Valid = true;
                }
                else
                {
                    // An unrecognised directive returns early, so TypeName stays unset and Valid
                    // stays false.
                    Type = RetroguardLineTypes.Unknown;
                    return;
                }
                TypeName = split[0];
            }
        }

        public object Clone()
        {
            // Shallow copy; every member is a string, an enum or a bool, so the copy can be
            // changed without affecting the source entry.
            return this.MemberwiseClone();
        }
    }

    public class DeRetroguardHelpers
    {
        /// <summary>
        /// Loads package, class and method entries; field entries never pass the filter in the
        /// overload below.
        /// </summary>
        public static long readTextFileToList(String fileName, ref List<RetroguardLine> lines)
        {
            return readTextFileToList(fileName, ref lines, true, true, true);
        }

        public static long readTextFileToList(String fileName, ref List<RetroguardLine> lines, bool readPackages, bool readClasses, bool readMethods)
        {
            // Counts only the entries added to the list; skipped and unknown lines are not
            // counted.
            long loaded = 0;
            String line = null;
            try
            {
                // The reader is disposed when the read ends or fails.
                using (TextReader reader = new StreamReader(fileName))
                while ((line = reader.ReadLine()) != null)
                {
                    RetroguardLine rg = new RetroguardLine(line);
                    // Only entries whose type is switched on are added, and FieldMap and Unknown
                    // lines never pass this test.
                    if ((readPackages && rg.Type == RetroguardLineTypes.PackageMap) || (readClasses && rg.Type == RetroguardLineTypes.ClassMap) || (readMethods && rg.Type == RetroguardLineTypes.MethodMap))
                    {
                        lines.Add(rg);
                        loaded++;
                    }
                }
            }
            catch (Exception e)
            {
                // A read failure is written to the console instead of being thrown; entries added
                // before it stay in lines, and the count so far is returned.
                System.Console.WriteLine("readTextFileToList() failed!");
                System.Console.WriteLine("Lines read: " + loaded + "\r\nError:" + e.ToString());
            }
            return loaded;
        }

        public static void resolve(String knownBase, String toResolve, List<RetroguardLine> lines, ref String resolvedPackageName, ref RetroguardLine resolvedClassName)
        {
            // For "a.b.Foo" the segments before the last one are resolved as packages and "Foo" is
            // resolved as the class name.
            String[] splitedPath = toResolve.Split(new char[] { '.' });
            String[] packagesPaths = ArrayHelpers.SubArray<string>(splitedPath, 0, splitedPath.Length - 1);
            resolvedPackageName = resolvePackages(knownBase, packagesPaths, lines);

            resolvedClassName = resolveClass(resolvedPackageName, splitedPath[splitedPath.Length - 1], lines);
        }

        /// <summary>
        /// Same as above, but the last segment is a method and the one before it is the class, as
        /// in "a.b.Foo.bar". resolvedMethodNames receives every method under the class with that
        /// mapped name, so overloads with different signatures all come back.
        /// </summary>
        public static void resolve(String knownBase, String toResolve, List<RetroguardLine> lines, ref String resolvedPackageName, ref RetroguardLine resolvedClassName, ref List<RetroguardLine> resolvedMethodNames)
        {
            String[] splitedPath = toResolve.Split(new char[] { '.' });
            String[] packagesPaths = ArrayHelpers.SubArray<string>(splitedPath, 0, splitedPath.Length - 2);
            resolvedPackageName = resolvePackages(knownBase, packagesPaths, lines);

            resolvedClassName = resolveClass(resolvedPackageName, splitedPath[splitedPath.Length - 2], lines);
            // If the class is not found, resolvedClassName.Original is null and resolveMethod
            // returns an empty list.
            resolvedMethodNames = resolveMethod(resolvedClassName.Original, splitedPath[splitedPath.Length - 1], lines);
        }

        /// <summary>
        /// Builds the full path one segment at a time. With knownBase "root" and segments
        /// {"a","b"}, "a" is looked up directly under "root", then "b" under "root/" plus the name
        /// found for "a". If a segment is not found, the empty result has a null Name, so the path
        /// only gains a trailing slash.
        /// </summary>
        public static String resolvePackages(String knownBase, String[] packagesToResolve, List<RetroguardLine> lines)
        {
            RetroguardLine resolved = new RetroguardLine();
            String tmpKnownBase = knownBase;
            foreach (String p in packagesToResolve)
            {
                resolved = resolvePackage(tmpKnownBase, p, lines);
                tmpKnownBase = tmpKnownBase + "/" + resolved.Name;
            }
            return tmpKnownBase;
        }

        public static RetroguardLine resolvePackage(String knownBase, String toResolve, List<RetroguardLine> lines)
        {
            RetroguardLine l = new RetroguardLine();
            foreach (RetroguardLine rg in lines)
            {
                // The entry must sit directly under knownBase. With knownBase "com/acme",
                // "com/acme/util" matches but "com/acme/util/io" does not, because another slash
                // follows the prefix. The name comparison is exact and case-sensitive, and the
                // first match wins.
                if (rg.Type == RetroguardLineTypes.PackageMap
                    && rg.Original.StartsWith(knownBase + "/")
                    && rg.Obfuscated.Equals(toResolve)
                    && (rg.Original.IndexOf('/', (knownBase.Length + 1)) == -1))
                {
                    l = (RetroguardLine)rg.Clone();
                    break;
                }
            }
            return l;
        }

        public static RetroguardLine resolveClass(String knownBase, String toResolve, List<RetroguardLine> lines)
        {
            RetroguardLine l = new RetroguardLine();
            foreach (RetroguardLine rg in lines)
            {
                // Uses the same direct-child test as resolvePackage, plus Valid and a null check
                // on knownBase, so an unresolved parent yields the empty instance instead of an
                // exception.
                if (rg.Valid && rg.Type == RetroguardLineTypes.ClassMap
                    && knownBase != null
                    && rg.Original.StartsWith(knownBase + "/")
                    && rg.Obfuscated.Equals(toResolve)
                    && (rg.Original.IndexOf('/', (knownBase.Length + 1)) == -1))
                {
                    l = (RetroguardLine)rg.Clone();
                    break;
                }
            }
            return l;
        }

        public static List<RetroguardLine> resolveMethod(String knownBase, String toResolve, List<RetroguardLine> lines)
        {
            List<RetroguardLine> l = new List<RetroguardLine>();
            foreach (RetroguardLine rg in lines)
            {
                // Unlike the package and class lookups, this loop does not stop at the first
                // match: it collects every method entry under the class with the mapped name.
                if (rg.Valid && rg.Type == RetroguardLineTypes.MethodMap
                    && knownBase != null
                    && rg.Original.StartsWith(knownBase + "/")
                    && rg.Obfuscated.Equals(toResolve)
                    && (rg.Original.IndexOf('/', (knownBase.Length + 1)) == -1))
                {
                    l.Add((RetroguardLine)rg.Clone());
                }
            }
            return l;
        }
    }
}
