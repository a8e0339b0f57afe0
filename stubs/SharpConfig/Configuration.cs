// Stand-in for SharpConfig (Configuration, Section, Setting), written from the game's calls; the file is read and written by the NuGet package ini-parser-netstandard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using IniParser;
using IniParser.Model;

namespace SharpConfig
{
    /// <summary>An ini-style configuration: sections of named settings, both created on first use.</summary>
    public class Configuration
    {
        private readonly List<Section> sections = new List<Section>();

        public Section this[string name]
        {
            get
            {
                foreach (Section section in sections)
                    if (section.Name == name) return section;
                var created = new Section(name);
                sections.Add(created);
                return created;
            }
        }

        public static Configuration LoadFromFile(string path)
        {
            IniData data = new FileIniDataParser().ReadFile(path, Encoding.UTF8);
            var config = new Configuration();
            foreach (SectionData sectionData in data.Sections)
            {
                Section section = config[sectionData.SectionName];
                foreach (KeyData key in sectionData.Keys)
                    section[key.KeyName].Value = key.Value;
            }
            return config;
        }

        public void SaveToFile(string path)
        {
            var data = new IniData();
            foreach (Section section in sections)
            {
                data.Sections.AddSection(section.Name);
                foreach (Setting setting in section.Settings)
                    data[section.Name].AddKey(setting.Name, setting.Value);
            }
            new FileIniDataParser().WriteFile(path, data, new UTF8Encoding(false));
        }
    }

    public class Section
    {
        internal readonly string Name;
        internal readonly List<Setting> Settings = new List<Setting>();

        internal Section(string name) { Name = name; }

        public Setting this[string name]
        {
            get
            {
                foreach (Setting setting in Settings)
                    if (setting.Name == name) return setting;
                var created = new Setting(name);
                Settings.Add(created);
                return created;
            }
        }
    }

    public class Setting
    {
        internal readonly string Name;

        internal Setting(string name) { Name = name; Value = string.Empty; }

        public string Value { get; set; }

        /// <summary>The value converted with the invariant culture (int, float, bool, string).</summary>
        public T GetValue<T>()
        {
            // Convert.ChangeType throws for enum types, which SharpConfig's GetValue converts.
            // This stub handles only types a string converts to, such as int, float, bool and
            // string.
            return (T)Convert.ChangeType(Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
