using System.Collections.Generic;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Класс описывающий данное приложение
    /// </summary>
    internal class PackageModel
    {
        // Словарь известных пакетов
        private readonly Dictionary<string, Package> Packages;
        // Словарь пакетов, устанавливающихся до нашего приложения
        private readonly Dictionary<string, RelatedPackage> RelatedPackages = new Dictionary<string, RelatedPackage>();

        /// <summary>
        /// Конструктор
        /// </summary>
        internal PackageModel()
        {
            Packages = new Dictionary<string, Package>();
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered package id.
        /// </summary>
        public Package this[string package] => Packages[package];

        /// <summary>
        /// Добавить пакет
        /// </summary>
        internal Package Add(string packageId)
        {
            Package pg = new Package(packageId);
            // Throws if the id is already registered.
            Packages.Add(packageId, pg);
            return pg;
        }

        /// <summary>
        /// Добавить фичу
        /// </summary>
        /// <param name="package">Имя пакета</param>
        /// <param name="feature">Имя фичи</param>
        /// <param name="state">Состояние фичи</param>
        public void AddFeature(string package, string feature, FeatureState state)
        {
            Packages[package].AddFeature(feature, state);
        }

        /// <summary>
        /// Список ключей
        /// </summary>
        internal string[] GetIdList()
        {
            return Packages.Keys.ToArray();
        }

        /// <summary>
        /// Задать состояние пакета
        /// </summary>
        internal void SetState(string package, PackageState state)
        {
            Packages[package].State = state;
        }

        /// <summary>
        /// Запрошена ли данная фича
        /// </summary>
        internal bool IsRequested(string packageId, string featureId)
        {
            return Packages[packageId].IsRequested(featureId);
        }

        /// <summary>
        /// Local state of package
        /// </summary>
        internal bool IsRequested(string packageId)
        {
            // An unknown package counts as not requested rather than throwing.
            return Packages.ContainsKey(packageId) && Packages[packageId].RequestFlag;
        }

        /// <summary>
        /// Пакет установлен локально
        /// </summary>
        internal bool IsLocal(string packageId)
        {
            // Unlike the other lookups here, an unknown id returns false instead of throwing.
            try
            {
                return Packages[packageId].IsLocal();
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Признак, что данный пакет является нашим, заливки
        /// </summary>
        internal static bool IsTorlatixPackage(string packageId)
        {
            // Exact, case-sensitive match on the single package id this suite treats as its own.
            return packageId == @"FineReader";
        }

        /// <summary>
        /// Добавить связанный пакет
        /// </summary>
        internal void AddRelatedPackage(string package, RelatedOperation operation)
        {
            // Throws if the same related package is reported twice.
            RelatedPackages.Add(package, new RelatedPackage(operation));
        }

        /// <summary>
        /// Добавить фичу в связанный пакет
        /// </summary>
        internal void AddRelatedFeature(string package, string feature, FeatureState state)
        {
            // The related package must be added first, or this lookup throws.
            RelatedPackages[package].AddFeature(feature, state);
        }

        /// <summary>
        /// Перевести все фичи новой версии наших приложений
        /// на значения из связанных пакетов
        /// </summary>
        internal void MigrateOnUpgrade()
        {
            foreach (KeyValuePair<string, RelatedPackage> related in RelatedPackages)
            {
                var name = related.Key;

                if (related.Value.RelatedOperation == RelatedOperation.MajorUpgrade)
                {
                    // Throws if a major-upgrade related package has no matching entry in Packages;
                    // the null check never fires because the indexer cannot return null.
                    Package pg = Packages[name];
                    // Only the FineReader package carries feature choices over; other upgraded
                    // packages keep their planned feature states.
                    if (pg != null && name.Equals("FineReader"))
                    {
                        this.Log(LogLevel.Verbose, "Migrating features for package '" + name + "'...");
                        pg.MigrateFeatures(related.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Задать какой пакет обновляем
        /// </summary>
        internal void SetUpdateOperation(string packageId, RelatedOperation operation)
        {
            Packages[packageId].Operation = operation;
        }
    }
}
