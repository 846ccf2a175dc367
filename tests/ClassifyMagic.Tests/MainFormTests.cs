/*
 * End-to-end tests of MainForm, driven through reflection. Each test builds the form the way its
 * load handler does, using the data files in the test output folder. The tests then check the
 * loaded items, the unregistered search result, the page HTML, the item details and the rules for
 * registration entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ClassifyMagic;
using Elvitra.Search;
using Xunit;

// The program keeps its lookup, cache and cipher state in static classes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainFormTests
{
    private static object Call(MainForm form, string name, params object[] args)
    {
        // Looks up a non-public instance or static method by name; a wrong name makes GetMethod
        // return null, and Invoke then throws.
        return typeof(MainForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(form, args);
    }

    /// <summary>
    /// The form as Form1_Load leaves it: its title, then the shipped data of the test output folder.
    /// </summary>
    private static MainForm LoadedForm()
    {
        var form = new MainForm();
        // The title is the key that the tests below pass to CandidateLookup.Search and
        // ClassificationCache.
        form.Text = LoadText01.Text() + DateTime.Now.Year;
        Call(form, "LoadRepository", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory));
        Call(form, "InitWebBrowser");
        return form;
    }

    private static List<TariffItem> Items(MainForm form)
    {
        // tariffItems is read as a non-public instance property; if it were a field, GetProperty
        // would return null.
        return (List<TariffItem>)typeof(MainForm).GetProperty("tariffItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    [Fact]
    public void StartLoadsTheShippedData()
    {
        using (var form = LoadedForm())
        {
            Assert.Equal(LoadText01.Text() + DateTime.Now.Year, form.Text);
            var items = Items(form);
            // The shipped data holds four items, with Ids 0 to 3 matching their positions in the
            // list.
            Assert.Equal(new[] { 0, 1, 2, 3 }, items.Select(item => item.Id));
            Assert.Equal("Bicycles", items[3].Titles[0]);
        }
    }

    [Fact]
    public void UnregisteredSearchGivesTheRegistrationMatch()
    {
        using (var form = LoadedForm())
        {
            // The form loaded from the shipped data is unregistered, so any query returns only the
            // single match with Index -1.
            var matches = CandidateLookup.Search(form.Text, "green tea");
            Assert.Equal(-1, Assert.Single(matches).Index);
        }
    }

    [Fact]
    public void PagesAreBuiltAroundHeaderAndFooter()
    {
        using (var form = LoadedForm())
        {
            var header = (string)Call(form, "getHeader");
            var footer = (string)Call(form, "getFooter");
            foreach (var page in new[] { "getHomeInfo", "getHelpInfo" })
            {
                var html = (string)Call(form, page);
                Assert.StartsWith(header, html);
                Assert.EndsWith(footer, html);
            }
            var registration = (string)Call(form, "getRegInfo");
            var key = HardwareId.GetMachineKey();
            // Splitting on the machine key gives one more piece than it has occurrences, so the
            // page must contain the key exactly twice.
            Assert.Equal(2, registration.Split(new[] { key }, StringSplitOptions.None).Length - 1);
        }
    }

    [Fact]
    public void DetailsHoldEveryTitleAndTheWholeNotes()
    {
        using (var form = LoadedForm())
        {
            var item = Items(form)[0];
            var details = item.BuildDetails();
            // Non-empty notes make the Contains check meaningful, since an empty string is found
            // in any text.
            Assert.True(item.Notes.Length > 0);
            foreach (var part in item.Titles.Concat(new[] { item.English, item.Notes }))
            {
                Assert.Contains(part, details);
            }
        }
    }

    [Fact]
    public void RegistrationRules()
    {
        using (var form = LoadedForm())
        {
            var key = form.Text;
            // A fresh folder means the entry file doesn't exist yet, so LoadEntries starts with an
            // empty list and verification fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), DataText01.Text());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            ClassificationCache.LoadEntries(key, path);
            Assert.False(ClassificationCache.VerifyFirstEntry(key));

            var wrong = new string('0', TickNumber02.Value());
            ClassificationCache.AddEntry(key, "AAAAAAAA", wrong);
            Assert.False(ClassificationCache.VerifyFirstEntry(key));

            // Reloading reads the one saved entry back, so the next AddEntry puts BBBBBBBB before
            // AAAAAAAA and rewrites both as first|second lines joined by a newline.
            ClassificationCache.LoadEntries(key, path);
            ClassificationCache.AddEntry(key, "BBBBBBBB", wrong);
            Assert.False(ClassificationCache.VerifyFirstEntry(key));
            Assert.Equal("BBBBBBBB|" + wrong + "\nAAAAAAAA|" + wrong, FileTextStore.ReadFileText(path));
        }
    }
}
