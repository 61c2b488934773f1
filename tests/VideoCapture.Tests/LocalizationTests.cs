/*
 * Checks the string tables through the static Loc facade. The constructor installs a new
 * LocalizationManager with English and German and selects German, so each test starts from the
 * same language state. The tests cover switching languages, refusing an unknown language, falling
 * back for an unknown key, localizing nested controls, and checking every Strings_ table against a
 * key list embedded as a resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Obvoto.BaseClasses.Localization;
using VideoCapture.Localization;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The string tables of the program, loaded through Loc as Main loads them.
	/// </summary>
	public class LocalizationTests
	{
		public LocalizationTests()
		{
			// A new manager for each test replaces whatever an earlier test left in the static
			// Loc.
			Loc.SetManager(new LocalizationManager(false));
			Loc.AddLanguage("English", Strings_English.all);
			Loc.AddLanguage("German", Strings_German.all);
			Assert.True(Loc.SetLanguage("German"));
		}

		[Fact]
		public void SetLanguageSelectsTheTextOfThatLanguage()
		{
			Assert.Equal("Ja", Loc.GetString("VideoCaptureMsgButtonYes"));
			Assert.True(Loc.SetLanguage("English"));
			Assert.Equal("Yes", Loc.GetString("VideoCaptureMsgButtonYes"));
			// The seconds format keeps its leading space: 7 formats to " 7s".
			Assert.Equal(" 7s", String.Format(Loc.GetString("VideoCapturePageRecord.Duration.seconds"), 7));
		}

		[Fact]
		public void UnknownLanguageIsRefusedAndKeepsTheCurrentOne()
		{
			Assert.False(Loc.SetLanguage("Klingon"));
			Assert.Equal("German", Loc.GetLanguage());
			Assert.Equal("Ja", Loc.GetString("VideoCaptureMsgButtonYes"));
		}

		[Fact]
		public void UnknownKeyComesBackAsItself()
		{
			// An unknown key is returned unchanged.
			Assert.Equal("NoSuchKey", Loc.GetString("NoSuchKey"));
		}

		[Fact]
		public void LocalizeControlsReplacesKeyTextsInNestedControls()
		{
			Assert.True(Loc.SetLanguage("English"));
			using (Form form = new Form())
			{
				Panel panel = new Panel();
				Button button = new Button();
				Label label = new Label();
				form.Text = "VideoCaptureFormMain_Title";
				button.Text = "VideoCaptureFormMain_ButtonNext";
				// A text that is not a key stays as it is after localization.
				label.Text = "Mute audio";
				panel.Controls.Add(button);
				panel.Controls.Add(label);
				form.Controls.Add(panel);

				Loc.LocalizeControls(form);

				Assert.Equal("Video Capture", form.Text);
				Assert.Equal("Next", button.Text);
				Assert.Equal("Mute audio", label.Text);
			}
		}

		/// <summary>
		/// Each table on its own (no English behind it) has every key, with the placeholders of the English text
		/// and the leading space of the recording duration (as in the record page's own " {0}h{1}m").
		/// </summary>
		[Fact]
		public void EveryTableHoldsEveryKey()
		{
			Assert.True(Loc.SetLanguage("English"));
			List<string> keys = new List<string>();
			// Reads the embedded key list, skipping blank lines and lines that start with #.
			using (StreamReader reader = new StreamReader(typeof(LocalizationTests).Assembly.GetManifestResourceStream("LocKeys.txt")))
				for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
					if (line.Length > 0 && !line.StartsWith("#"))
						keys.Add(line);
			// Every type named Strings_ in the localization namespace counts as a table. The count
			// is fixed at 13, so an added or lost table fails here.
			Type[] tables = typeof(Strings_English).Assembly.GetTypes().Where(t => t.Namespace == "VideoCapture.Localization" && t.Name.StartsWith("Strings_")).ToArray();
			Assert.Equal(13, tables.Length);

			List<string> faults = new List<string>();
			foreach (Type table in tables)
			{
				// Each table is loaded into a manager of its own with no other language behind it,
				// and a missing key then shows up as a null Lookup.
				LocalizationManager manager = new LocalizationManager(false);
				manager.AddLanguage(table.Name, (string)table.GetProperty("all", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
				Assert.True(manager.SetLanguage(table.Name));
				foreach (string key in keys)
				{
					string text = manager.Lookup(key);
					if (text == null)
						faults.Add(table.Name + ": no " + key);
					else if (Placeholders(text) != Placeholders(Loc.GetString(key)))
						faults.Add(table.Name + ": placeholders of " + key);
					else if (key == "VideoCapturePageRecord.Duration.seconds" && !text.StartsWith(" "))
						faults.Add(table.Name + ": no leading space in " + key);
				}
			}
			// Faults are collected across all tables, so a single run reports every problem at
			// once.
			Assert.True(faults.Count == 0, String.Join("; ", faults));
		}

		private static string Placeholders(string text)
		{
			// Collects the distinct placeholders, sorted and joined with commas. For example, "a
			// {1} b {0} {1}" gives "{0},{1}", so order and repetition do not matter.
			return String.Join(",", Regex.Matches(text, @"\{\d+\}").Cast<Match>().Select(m => m.Value).Distinct().OrderBy(p => p));
		}
	}
}
