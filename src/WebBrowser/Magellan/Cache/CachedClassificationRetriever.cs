/*
 * Serves classifications from a local disk cache and downloads them only on a miss. A lookup
 * matches the proxy's cached-object list by classification id and object type, then reads and
 * decompresses the listed file. On a miss, the inner retriever downloads the classification and
 * UpdateCache writes the proxy's binary content for it to disk. Before writing, UpdateCache
 * deletes older files whose names differ only in the trailing timestamp part.
 */
namespace Magellan.Cache
{
    using System;
    using System.IO;
    using System.Linq;
    using DI.Classes;
    using DRIWEFA.BaseClasses.DIClient;
    using DRIWEFA.Persistence.Navigation;
    using IHS.DataInsight.Database.Edx.Configuration;
    using log4net;
    using Magellan.Helpers;
    using Magellan.Proxy;

    internal class CachedClassificationRetriever : ICachedClassificationRetriever
    {
        private readonly IClassificationRetriever _classificationRetriever;
        private readonly IMagellanProxy _magellanProxy;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public CachedClassificationRetriever(IClassificationRetriever classificationRetriever, IMagellanProxy magellanProxy)
        {
            _classificationRetriever = classificationRetriever;
            _magellanProxy = magellanProxy;
        }

        public Classification DownloadClassification(Navigation.ClassificationName classificationId)
        {
            // Null when no cache entry matches or its file is absent; either case triggers a fresh
            // download.
            Classification classification = (Classification)LoadObject(classificationId, CachedObjectType.Classification);
            if (classification == null)
            {
                classification = _classificationRetriever.DownloadClassification(classificationId);
                // Caching happens after the download, so a write failure is logged but the
                // downloaded classification is still returned.
                UpdateCache(classification);
            }
            return classification;
        }

        private void UpdateCache(Classification classification)
        {
            string cacheFolder = GetApplicationDataFolderForCache();
            var fn = Path.Combine(cacheFolder, classification.FileName);
            // A file with the same name, timestamp included, is taken to be current, and nothing
            // is deleted or rewritten.
            if (File.Exists(fn))
            {
                return;
            }

            // remove old cache files
            var wildCardedFileName = classification.FileName.Substring(0, classification.FileName.Length - classification.timestamp.Length);
            for (int i = 0; i < classification.timestamp.Length; i++)
            {
                wildCardedFileName += "?";
            }
            var filesToDelete = Directory.GetFiles(cacheFolder, wildCardedFileName, SearchOption.TopDirectoryOnly);
            if (filesToDelete.Length > 0)
            {
                foreach (var f in filesToDelete)
                {
                    try
                    {
                        // Each deletion is attempted separately, so one locked or missing file
                        // does not stop the others or the new write.
                        File.Delete(Path.Combine(cacheFolder, f));
                    }
                    catch
                    {
                        // we will continue the cashing procedure even if old cache file can not be removed
                    }
                }
            }

            // The bytes written come from a separate proxy call by classification ID, not from
            // serializing the downloaded object.
            var result = _magellanProxy.GetClassificationInfoBinary((ulong)classification.ID);
            try
            {
                FileStream s = new FileStream(fn, FileMode.Create, FileAccess.Write);
                s.Write(result.BinaryContent, 0, result.BinaryContent.Length);
                s.Close();
            }
            catch (Exception ex)
            {
                Log.Error("UpdateCache", ex);
            }
        }

        private object LoadObject(Navigation.ClassificationName cachedId, CachedObjectType cashedType)
        {
            // FirstOrDefault evaluates the projection only for the first matching entry. If that
            // entry's file is missing, the result is null even when later entries match.
            return (from objInfo in _magellanProxy.cachedObjectInfoCollection.cachedObjects
                    where objInfo.classificationID == (ulong)cachedId && cashedType == objInfo.cachedObjectType
                    select LoadCacheObject(objInfo)).FirstOrDefault();
        }

        private static object LoadCacheObject(CachedObjectInfo objInfo)
        {
            var filename = objInfo.filename;
            var path = GetApplicationDataFolderForCache();
            filename = Path.Combine(path, filename);
            object result = null;
            if (File.Exists(filename))
            {
                FileStream s = new FileStream(filename, FileMode.Open, FileAccess.Read);
                // Reads the compressed serialized form and returns its Body as an untyped object,
                // which the caller casts.
                result = XmlSerializable.DecompressBody(s).Body;
                s.Close();
            }
            return result;
        }

        private static string GetApplicationDataFolderForCache()
        {
            // Creates the cache folder on demand, so every read or write path can assume it
            // exists.
            var path = PathRetriever.GetCacheFolderPath();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
