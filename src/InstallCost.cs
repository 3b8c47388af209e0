using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Sums the space the requested packages and features need on the Windows drive and on the
    /// install drive, then compares each with free space.
    /// </summary>
    public class InstallCost
    {
        /// <summary>
        /// One entry per drive; when both paths share a root there is a single entry, which both
        /// lookups below use.
        /// </summary>
        Dictionary<DriveInfo, long> drives; // DiskInfo and required disk space
        DriveInfo installDrive = null; //реальный жесткий диск для установки
        DriveInfo windowsDrive = null;
        BootstrapperApplicationData _baData = App.Current.BootstrapperApplicationData;
        PackageModel _packageModel;

        internal InstallCost(PackageModel packageModel)
        {
            _packageModel = packageModel;
        }

        // Инициализирует диски 
        void InitializeDisks(string installFolder)
        {
            if (string.IsNullOrEmpty(installFolder))
                throw new ArgumentNullException("Destination folder");

            drives = new Dictionary<DriveInfo, long>();

            windowsDrive = null;
            installDrive = null;
            // Roots such as "C:\" compare equal to DriveInfo.Name for local drives; a UNC install
            // path matches no drive, leaving installDrive null.
            string windowsDir = Path.GetPathRoot(new FileInfo(Environment.SystemDirectory).FullName);
            string installDir = Path.GetPathRoot(new FileInfo(installFolder).FullName);

            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                if (di.Name.Equals(windowsDir, StringComparison.InvariantCultureIgnoreCase))
                {
                    windowsDrive = di;
                    drives.Add(windowsDrive, 0);
                }
                if (di.Name.Equals(installDir, StringComparison.InvariantCultureIgnoreCase))
                {
                    installDrive = di;

                    // Ignores case like the match above, so "c:\" and "C:\" are one drive.
                    if (!installDir.Equals(windowsDir, StringComparison.InvariantCultureIgnoreCase))
                        drives.Add(installDrive, 0);
                }
            }
        }

        // Проверяет, хватит ли места для установки
        public bool IsOutOfDiskSpace(string installFolder, bool isReinstall)
        {
            this.Log(LogLevel.Verbose, "Evaluating disk space required to install the selected features...");
            InitializeDisks(installFolder);

            // какие продукты будем ставить 
            string[] packages = _packageModel.GetIdList();
            foreach (string id in packages)
            {
                //продукт выбран для установки
                if (_packageModel.IsRequested(id))
                {
                    PlanDiskSpaceForPackage(id, isReinstall);
                }
            }

            // True if any tracked drive has too little space; the per-drive check also logs each
            // volume.
            return drives.Where(d => IsOutOfDiskSpace(d.Key, d.Value)).Count() > 0;
        }

        // Расчитывает необходимое дисковое пространство для установки пакета
        void PlanDiskSpaceForPackage(string packageId, bool isReinstall)
        {
            Package package = _packageModel[packageId];

            // чтобы поставить Финки
            if (!_packageModel.IsLocal(packageId))
            {
                // A package not yet installed also needs its cached copy on the Windows drive,
                // where the package cache lives.
                long packageCachedSize = _baData.IsPackageCached(packageId) ? _baData.GetPackageCachedSize(packageId) : 0;
                drives[windowsDrive] += packageCachedSize;
            }

            // если пакет - не выключаемый по фичам (т.е. VC-Redist, .NET, MSI)
            if (!_baData.HasFeatures(packageId))
            {
                //если приложение не установлено, либо запрошено по фичам
                if (!_packageModel.IsLocal(packageId))
                {
                    long packageInstalledSize = _baData.GetPackageInstalledSize(packageId);
                    // The main package goes to the install drive, any other to the Windows drive.
                    drives[packageId.Equals(Constants.Packages.Main) ? installDrive : windowsDrive] += packageInstalledSize;
                }
                // Packages without features are counted only when not yet installed, then feature
                // costing is skipped.
                return;
            }

            // если есть фичи
            foreach(var keyPair in package.Features)
            {
                string featureId = keyPair.Key;

                //считаем только запрошенные фичи (плюс переустановка чего-либо)
                bool counted = package.IsRequested(featureId) &&
                    (package.GetFeatureState(featureId) != FeatureState.Local || isReinstall);

                if (!counted)
                    continue;

                PlanDiskSpaceForFeature(featureId, packageId);
            }
        }

        // Расчитывает необходимое дисковое пространство для установки фичи
        void PlanDiskSpaceForFeature(string feature, string package)
        {
            // Size is added unchanged to the drive totals, which are compared with free space in
            // bytes.
            int size = _baData.GetFeatureSize(feature, package);

            // Будем считать, что все фичи, инсталлящиеся в запрошенную нами папку,
            // ставятся в подпапки этой папки. Другого формата в инсталляционном пакете не заложено 
            bool onInstallDisk = IsFeatureOnInstallDisk(feature, package);

            drives[onInstallDisk ? installDrive : windowsDrive] += size;
        }


        #region АНАЛИЗ ФИЧЕЙ

        // путь к папке, куда инсталится фича. 
        // Идет рекурсивный подъем по дереву фич, пока директория не будет задана
        public string GetFeatureDirectory(string feature, string package)
        {
            string directory = _baData.GetFeatureDirectory(feature, package);

            // Walks up parents until one names a directory; returns empty if the root has none.
            while (string.IsNullOrEmpty(directory))
            {
                string parent = _baData.GetFeatureParent(feature, package);

                if (string.IsNullOrEmpty(parent))
                    return directory;

                directory = _baData.GetFeatureDirectory(parent, package);
                feature = parent;
            }
            return directory;
        }

        // Определяет, будет ли фича ставиться на диск установки либо диск Windows
        bool IsFeatureOnInstallDisk(string feature, string package)
        {
            // The nearest ancestor with a directory decides; a chain with no directory counts
            // toward the install drive.
            while (!string.IsNullOrEmpty(feature))
            {
                string directory = _baData.GetFeatureDirectory(feature, package);
                if (!string.IsNullOrEmpty(directory))
                    return Constants.PrimaryFolderId.Equals(directory);

                feature = _baData.GetFeatureParent(feature, package);
            }
            return true;
        }
        #endregion


        // Определяет, переполнен ли диск
        bool IsOutOfDiskSpace(DriveInfo d, long requiredSize)
        {
            this.Log(LogLevel.Verbose, string.Format("Volume: '{0}'; required space: {1} KB; available space: {2} KB.",
                d.Name, requiredSize / 1024, d.AvailableFreeSpace / 1024));
            // Equal free and required space counts as out of space.
            bool outOfSpace = (d.AvailableFreeSpace <= requiredSize);

            if (outOfSpace)
                this.Log(LogLevel.Error, "Out od disk space: '" + d.Name + "'");
            return outOfSpace;
        }

        // Возвращает информацию о том, на каких дисках мало места
        public string GetOutOfDiskSpaceInfo()
        {
            // Recomputes from the drives gathered by the last IsOutOfDiskSpace call, so that must
            // run first; each failing drive logs its error again.
            StringBuilder outOfDiskSpace = new StringBuilder(Resource.OutOfSpace_Page_Title_1 + "\r\n");

            foreach (KeyValuePair<DriveInfo, long> d in drives)
            {
                if (IsOutOfDiskSpace(d.Key, d.Value))
                {
                    outOfDiskSpace.Append(
                        string.Format(Resource.OutOfSpace_Page_Info,
                        d.Key.Name, d.Value / 1024, d.Key.AvailableFreeSpace / 1024) + "\n");
                }
            }

            return outOfDiskSpace.ToString();
        }
    }
}
