using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Класс, описывающий связанный пакет
    /// </summary>
    internal class RelatedPackage
    {
        /// <summary>
        /// Операция с пакетом
        /// </summary>
        public RelatedOperation RelatedOperation;

        /// <summary>
        /// Фичи соответствующего пакета
        /// </summary>
        public readonly Dictionary<string, FeatureState> Features = new Dictionary<string, FeatureState>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public RelatedPackage(RelatedOperation operation)
        {
            // Features start empty; the bootstrapper fills them by AddFeature after detection.
            RelatedOperation = operation;
        }

        /// <summary>
        /// Добавить фичу
        /// </summary>
        public void AddFeature(string feature, FeatureState state)
        {
            // Throws on a repeated feature name.
            Features.Add(feature, state);
        }
    }
}
