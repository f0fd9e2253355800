/*
 * Holds the password generator's settings, loaded once through the static Current property from
 * settings.json in the user's application-data folder.
 */
using System;
using System.IO;
using System.Text.Json;

namespace PassManager
{
    // 설정 파일(JSON)의 생성기 기본값. 앱 실행당 한 번 읽음; 키가 없으면 기본값.
    public class SettingsStore
    {
        public static SettingsStore Current { get; } = Load(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PassManager", "settings.json"));

        public int GenLength { get; set; } = 16;
        public bool GenUpper { get; set; } = true;
        public bool GenSymbol { get; set; } = true;
        public string GenExcludeSymbols { get; set; } = "";
        public bool GenExcludeConfusing { get; set; } = false;
        public bool GenRequireEachType { get; set; } = true;

        public static SettingsStore Load(string path)
        {
            // A missing file yields a new instance that keeps every initializer default below.
            if (!File.Exists(path)) return new SettingsStore();
            // The serializer builds a new instance first, so property initializers run and only
            // keys present in the JSON overwrite them; keys must match property names exactly
            // under default options.
            return JsonSerializer.Deserialize<SettingsStore>(File.ReadAllText(path));
        }
    }
}
