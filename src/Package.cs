using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Класс пакета
    /// </summary>
    internal class Package
    {
        // Имя пакета
        internal string Name { get; private set; }

        // Состояние пакета
        public PackageState State;

        // Запрошенное действие над пакетом
        public RelatedOperation Operation;

        // Флаг локального запуска для пакета
        public bool RequestFlag { get; private set; }

        /// <summary>
        /// Список фич пакета
        /// </summary>
        public readonly Dictionary<string, Feature> Features = new Dictionary<string, Feature>();

        /// <summary>
        /// Конструктор
        /// </summary>
        internal Package(string name, PackageState state = PackageState.Unknown)
        {
            Name = name;
            State = state;
        }

        /// <summary>
        /// Пакет установлен на локальном диске
        /// </summary>
        public bool IsLocal()
        {
            // Superseded counts as local, so a package replaced by a newer one still reports as
            // installed on disk.
            return (State == PackageState.Present || State == PackageState.Superseded);
        }

        /// <summary>
        /// Установить флаг запуска для пакета локально или из сети
        /// </summary>
        public void SetLocal(bool value)
        {
            RequestFlag = value;
        }

        /// <summary>
        /// Добавить фичу
        /// </summary>
        /// <param name="feature">Имя фичи</param>
        /// <param name="state">Состояние</param>
        public void AddFeature(string feature, FeatureState state)
        {
            // Throws on a duplicate feature name because Dictionary.Add rejects repeated keys.
            Features.Add(feature, new Feature(state));
        }

        /// <summary>
        /// Установить состояние фичи
        /// </summary>
        /// <param name="feature">Имя фичи</param>
        /// <param name="state">Состояние</param>
        public void SetFeature(string feature, FeatureState state)
        {
            // Throws KeyNotFoundException for an unknown feature, unlike GetFeatureState and
            // IsRequested, which tolerate it.
            Features[feature].State = state;
        }

        /// <summary>
        /// Получить состояние фичи
        /// </summary>
        public FeatureState GetFeatureState(string feature)
        {
            // Unknown features read as FeatureState.Unknown rather than throwing.
            return Features.ContainsKey(feature) ? Features[feature].State : FeatureState.Unknown;
        }

        /// <summary>
        /// Признак, локально запрошена данная фича пакета
        /// </summary>
        public bool IsRequested(string feature)
        {
            return Features.ContainsKey(feature) && Features[feature].Request;
        }

        /// <summary>
        /// Запросить локальную установку фичи
        /// </summary>
        public void RequestLocal(string feature, bool value)
        {
            if (Features.ContainsKey(feature))
            {
                Features[feature].Request = value;
            }
            else
            {
                // An unknown feature name interrupts setup with a modal box even in quiet runs,
                // and the request is dropped.
                MessageBox.Show(@"Feature not found: " + feature);
            }
        }

        /// <summary>
        /// Перевести все фичи на состояния из сети
        /// </summary>
        public void MigrateFeatures(RelatedPackage relatedPackage)
        {
            // Keys are copied first because SetFeature writes to entries while the loop runs.
            string[] keys = new string[Features.Count];
            Features.Keys.CopyTo(keys, 0);
            foreach (string feature in keys)
            {
                // Every feature is reset first, so any feature absent from the old package ends as
                // Unknown instead of keeping its planned state.
                SetFeature(feature, FeatureState.Unknown);
            }

            foreach (var relatedFeature in relatedPackage.Features)
            {
                var featureName = relatedFeature.Key;
                var featureState = relatedFeature.Value;
                // Features that exist only in the old package are skipped; SetFeature would throw
                // on them.
                if (Features.ContainsKey(featureName))
                {
                    SetFeature(featureName, featureState);
                    this.Log(LogLevel.Verbose,
                        $"Migrating feature state. Feature '{featureName}' is marked as '{featureState}'.");
                }
            }
        }

        /// <summary>
        /// Запросить локальный запуск всех фич пакета
        /// </summary>
        internal void RequestAllFeatures(bool requestLocal)
        {
            // Iterates a copy of the keys so the dictionary is not enumerated while its entries
            // change.
            string[] keys = new string[Features.Count];
            Features.Keys.CopyTo(keys, 0);
            foreach (string feature in keys)
            {
                RequestLocal(feature, requestLocal);
            }
        }

    }
}
