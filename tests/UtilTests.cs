using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using com.sollato;
using com.SollaTo;
using com.SollaTo.KiwiLog;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using UnityEngine;
using Xunit;
using static com.SollaTo.ByteUtil;

public class UtilTests : SceneTest
{
    [Fact] // the wizard's class compiles, its triggerer returns the value, which stands nowhere in plain text
    public void WizardCreatesHiddenString()
    {
        // Quotes and a backslash force the generated source to escape the value to compile and
        // return it unchanged.
        const string value = "a \"quoted\" \\ secret value";
        var wizard = Add<RuntimeStringClassCreatorWizard>();
        wizard.@namespace = "Hidden";
        wizard.className = "Secret";
        wizard.valueToReturn = value;
        wizard.fakeReturnValue = "decoy";
        wizard.minChunk = 1;
        wizard.maxChunk = 3;
        wizard.howManyFakeTriggerers = 200;
        Player.ContextMenu(wizard, "Create");
        var output = wizard.output;
        Assert.DoesNotContain("secret", output);
        var compilation = CSharpCompilation.Create("g", new[] { CSharpSyntaxTree.ParseText(output) },
            new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) },
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
        var dll = new MemoryStream();
        // Only the core library is referenced, so the generated class must compile without
        // UnityEngine.
        Assert.True(compilation.Emit(dll).Success);
        var type = Assembly.Load(dll.ToArray()).GetType("Hidden.Secret");
        // The real triggerer is the method named in the first cref attribute of the output.
        var triggerer = Regex.Match(output, "cref=\"(\\w+)\"").Groups[1].Value;
        Assert.Equal(value, type.GetMethod(triggerer).Invoke(null, null));
        Assert.Equal(201, type.GetMethods(BindingFlags.Public | BindingFlags.Static).Length);
    }

    [Fact] // every call appends a timestamped line, only flagged ones reach KDebug; no path writes nothing
    public void VerbosityLogsToFile()
    {
        var cwd = Directory.GetCurrentDirectory();
        var dir = Directory.CreateTempSubdirectory().FullName;
        // The relative path "logs/a.log" resolves under a fresh temporary directory; the old
        // directory is restored before that one is deleted.
        Directory.SetCurrentDirectory(dir);
        try
        {
            var v = new Verbosity { logTag = "net", logMessages = true, logErrors = true, saveLogsToPathAndroid = "logs/a.log" };
            v.L("one");
            v.W("two");
            v.E("three");
            // With an empty path the next call must create no file, which the single-file check
            // below proves.
            v.saveLogsToPathAndroid = "";
            v.L("four");
            // Each entry starts with a newline and a bracketed yyyy-MM-dd HH:mm:ss stamp, so the
            // file begins with a newline.
            const string stamp = @"\n\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\] ";
            Assert.Matches("^" + stamp + "one" + stamp + "two" + stamp + "three$", File.ReadAllText("logs/a.log"));
            Assert.Single(Directory.GetFiles(".", "*", SearchOption.AllDirectories));
            // The warning is absent since warnings are not flagged here, and "four" still reaches
            // the log without a path.
            Assert.Equal(new[] { "tag: net one", "tag: net three", "tag: net four" }, logs);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }

    [Fact] // binary and SI formats, unit conversions and byte-wise comparisons
    public void ByteUnits()
    {
        var culture = CultureInfo.CurrentCulture;
        // Invariant culture fixes the decimal point in "1.50".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            // 1536 / 1024 = 1.50 KiB and 1500 / 1000 = 1.50 kB; below one unit the count stays
            // whole bytes.
            Assert.Equal(new[] { "1.50 KiB", "1.50 kB", "1023 B", "-5 B", "1.00 MiB", "1.00 MB", "1.00 EiB" }, new[]
            {
                HumanReadableByteCount(1536), HumanReadableByteCount(1500, true), HumanReadableByteCount(1023),
                HumanReadableByteCount(-5), HumanReadableByteCount(Megabyte), HumanReadableByteCount(1000000, true),
                HumanReadableByteCount(Exabyte)
            });
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // 1572864 = 1.5 × 1024², 12 bytes = 96 bits, 12 bits = 1.5 bytes, 3 KB = 3 × 1024 bytes.
        Assert.Equal(new[] { 1.5f, 96f, 1f, 1.5f, 3072f, 2f * Terabyte, 0f }, new[]
        {
            BytesToUnits(1572864, StorageUnit.Megabyte), BytesToUnits(12, StorageUnit.Bit), BytesToUnits(Exabyte, StorageUnit.Exabyte),
            UnitsToBytes(12, StorageUnit.Bit), UnitsToBytes(3, StorageUnit.Kilobyte), UnitsToBytes(2, StorageUnit.Terabyte),
            UnitsToBytes(0, StorageUnit.Petabyte)
        });
        // Units are 1024-based: 1 KB equals 1024 B, and 1 GB exceeds 1023 MB.
        Assert.False(IsGeatherThan(1, StorageUnit.Kilobyte, 1024, StorageUnit.Byte));
        Assert.True(IsGeatherThan(1, StorageUnit.Gigabyte, 1023, StorageUnit.Megabyte));
        Assert.True(IsLessThan(1023, StorageUnit.Byte, 1, StorageUnit.Kilobyte));
        Assert.True(IsEqualThan(12, StorageUnit.Bit, 1, StorageUnit.Byte));
        Assert.False(IsEqualThan(1, StorageUnit.Megabyte, 1023, StorageUnit.Kilobyte));
    }

    [Fact] // equal for the same pairs in any order, null values included; a missing key, other value or other count differs
    public void DictionariesCompare()
    {
        var a = new Dictionary<string, int> { { "x", 1 }, { "y", 2 } };
        Assert.True(DictionaryUtil.CompareDictionaries(a, new Dictionary<string, int> { { "y", 2 }, { "x", 1 } }));
        Assert.False(DictionaryUtil.CompareDictionaries(a, new Dictionary<string, int> { { "x", 1 }, { "z", 2 } }));
        Assert.False(DictionaryUtil.CompareDictionaries(a, new Dictionary<string, int> { { "x", 1 }, { "y", 3 } }));
        Assert.False(DictionaryUtil.CompareDictionaries(a, new Dictionary<string, int> { { "x", 1 } }));
        var n = new Dictionary<string, string> { { "x", null } };
        Assert.False(DictionaryUtil.CompareDictionaries(n, new Dictionary<string, string> { { "x", "a" } }));
        Assert.True(DictionaryUtil.CompareDictionaries(n, new Dictionary<string, string> { { "x", null } }));
    }

    [Fact] // a missing singleton is created once; an existing one is found
    public void SingletonCreatedOrFound()
    {
        var shot = MonoBehaviourSingleton<Screenshot>.Instance;
        Assert.Equal("_singleton_Screenshot", shot.name);
        Assert.Same(shot, MonoBehaviourSingleton<Screenshot>.Instance);
        var interceptor = Add<KiwiLogInterceptor>();
        Activate(interceptor);
        Assert.Same(interceptor, MonoBehaviourSingleton<KiwiLogInterceptor>.GetMonoBehaviourSingleton(""));
    }
}
