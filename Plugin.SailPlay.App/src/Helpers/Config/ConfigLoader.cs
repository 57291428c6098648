namespace Plugin.SailPlay.App.Helpers.Config
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Загружает и сохраняет настройки в файле рядом со сборкой плагина
    /// </summary>
    public abstract class ConfigLoader<T> where T : new()
    {
        private readonly string _path;

        protected ConfigLoader(string fileName)
        {
            // The file sits next to the plugin assembly, whatever the host's working directory is.
            _path = Path.Combine(Path.GetDirectoryName(typeof(ConfigLoader<T>).Assembly.Location), fileName);
        }

        /// <summary>
        /// Загружает настройки; если файла нет, возвращает настройки по умолчанию
        /// </summary>
        public T Load()
        {
            if (!File.Exists(_path))
            {
                // A missing file gives defaults without creating the file; the file appears only
                // after Save.
                return new T();
            }

            using (var stream = File.OpenRead(_path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        public void Save(T config)
        {
            // File.Create replaces the whole file on each save.
            using (var stream = File.Create(_path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, config);
            }
        }
    }
}
