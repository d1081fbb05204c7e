using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.com.SollaTo.Framework;
using com.SollaTo;
using com.SollaTo.Collections.Generic;
using com.SollaTo.Framework;


public class RuntimeStringClassCreator {
    
    public enum InvokableMemberType {
        Method, Property, Field
    }

    public class Definition {
        public InvokableMemberType invokableMemberType;
        public string memberName;
        public string memberValue;

        private bool isValid;
        private int position;

        public Definition(bool isValid, int position)
        {
            this.isValid = isValid;
            this.position = position;
        }

        public string Invokation {
            get {
                switch (invokableMemberType) {
                    case InvokableMemberType.Method:
                        return string.Format("{0}()", memberName);
                    default:
                        return string.Format("{0}", memberName);
                }
            }
        }

        public static string GetDefinitions(IEnumerable<Definition> definitions)
        {
            var sb = new StringBuilder();

            sb.Append(definitions.FormatArray(
                definition => {
                    if (definition.invokableMemberType == InvokableMemberType.Field)
                        return Field(definition.memberName, definition.memberValue);
                    if (definition.invokableMemberType == InvokableMemberType.Method)
                        return Method(definition.memberName, definition.memberValue);
                    return Property(definition.memberName, definition.memberValue);
                },
                "\n", string.Empty, string.Empty));

            return sb.ToString();
        }

        public static string GetInvokation(IEnumerable<Definition> definitions)
        {
            var orderDefinitions = definitions.Where(d => d.isValid).OrderBy(d => d.position);
            var sb = new StringBuilder();

            sb.Append("return ");
            sb.Append(orderDefinitions.FormatArray(
                x => x.Invokation,
                "+", string.Empty, string.Empty
            ));
            sb.Append(";");

            return sb.ToString();
        }

        public static string GetFakeInvokation(IList<Definition> definitions, int elements)
        {
            var subset = definitions.RandomElements(elements);

            var sb = new StringBuilder();

            sb.Append("return ");
            sb.Append(subset.FormatArray(
                x => x.Invokation,
                "+", string.Empty, string.Empty
            ));
            sb.Append(";");

            return sb.ToString();
        }

    }
    public class ObfuscedInvokation {
        public string triggererName;
        public List<Definition> definitions = new List<Definition>();
        public List<string> usedNames = new List<string>();

        public string Triggerers(int howManyFakeTriggerers)
        {
            var triggerers = new List<string>();
            triggerers.Add(Triggerer);

            for (int i = 0; i < howManyFakeTriggerers; ++i)
                triggerers.Add(RandomFakeTriggerer);

            triggerers.Shuffle();

            return triggerers.FormatArray(null, "\n");
        }

        private string Triggerer {
            get {
                return "public static string " + triggererName + "(){"
                    + Definition.GetInvokation(definitions)
                + "}";
            }
        }

        private string RandomFakeTriggerer {
            get {
                var name = UniqueMemberName(RandomMemberName, usedNames);
                usedNames.Add(name);
                return "public static string " + name + "(){"
                    + Definition.GetFakeInvokation(definitions, definitions.Count)
                + "}";
            }
        }

        public string Definitions {
            get { return Definition.GetDefinitions(definitions); }
        }
    }

    public int minChunkSize = 1;
    public int maxChunkSize = 5;
    

    public string Create(string @namespace, string className, string valueToReturn, string fakeReturnValue, int howManyFakeTriggerers, string extraComments)
    {
        var oi = GetInvokation(valueToReturn, fakeReturnValue);

        var comment = string.Format(@"
    /// <summary>
    ///     This is an automatically created class to provide a obfusqued string
    ///     To get that string, just call the method <see cref=""{0}""/>.
    ///     {1}
    /// </summary>", oi.triggererName, extraComments);
        return string.Format(@"namespace {3} {{
{4}
public class {0} {{
{1}
{2}
}}
}}",
            className,
            oi.Triggerers(howManyFakeTriggerers),
            oi.Definitions,
            @namespace, comment);
    }
    

    public ObfuscedInvokation GetInvokation(string returnValue, string fakeReturnValue)
    {
        if (minChunkSize < 0) minChunkSize = 0;
        if (maxChunkSize < 1) maxChunkSize = 1;

        var oi = new ObfuscedInvokation();

        var name = RandomMemberName;
        oi.triggererName = name;
        oi.usedNames.Add(name);

        #region Good Part

        foreach (var chunk in StringSplit(returnValue, minChunkSize, maxChunkSize))
        {
            var n = UniqueMemberName(RandomMemberName, oi.usedNames);
            oi.usedNames.Add(n);
            oi.definitions.Add(new Definition(true, oi.definitions.Count) {
                invokableMemberType = EnumUtil.GetRandomValue<InvokableMemberType>(),
                memberName = n,
                memberValue = chunk
            });
        }

        #endregion
        #region Fake Part

        foreach (var chunk in StringSplit(fakeReturnValue, minChunkSize, maxChunkSize)) {
            var n = UniqueMemberName(RandomMemberName, oi.usedNames);
            oi.usedNames.Add(n);
            oi.definitions.Add(new Definition(false, oi.definitions.Count) {
                invokableMemberType = EnumUtil.GetRandomValue<InvokableMemberType>(),
                memberName = n,
                memberValue = chunk
            });
        }

        #endregion

        oi.definitions.Shuffle();

        return oi;
    }

    static private List<string> StringSplit(string value, int minChunk, int maxChunk)
    {
        if (string.IsNullOrEmpty(value))
            return new List<string> {""};

        var chunks = new List<string>();

        var start = 0;
        foreach (var split in value.Length.SumSplit(minChunk, maxChunk)) {
            chunks.Add(value.Substring(start, split));
            start += split;
        }

        return chunks;
    }

    static public string UniqueMemberName(string desiredName, List<string> usedNames)
    {
        if (usedNames.Contains(desiredName)) {
            var i = 0;
            while (usedNames.Contains(desiredName + i))
                ++i;
            desiredName = desiredName + i;
        }

        return desiredName;
    }

    static public string RandomMemberName { get { return "_" + RandomUtil.AlphaNumericCrypto(UnityEngine.Random.Range(1, 10)); } }

    static public string Field(string name, string value) { return String.Format("private static string {0} = \"{1}\";", name, value.Replace(@"\", @"\\").Replace(@"""", "\\\"")); }

    static public string Property(string name, string value) { return String.Format("private static string {0} {{ get {{ return \"{1}\"; }} }}", name, value.Replace(@"\", @"\\").Replace(@"""", "\\\"")); }

    static public string Method(string name, string value) { return String.Format("private static string {0}() {{ return \"{1}\"; }}", name, value.Replace(@"\", @"\\").Replace(@"""", "\\\"")); }
}
