/*
 * Loads an assembly from a file path once, then uses MEF to create exported instances from it on
 * request. GetInstance builds a fresh catalog and container on each call, so instances are not
 * shared between calls. Any composition failure is logged and reported as null.
 */
namespace PelreLin.Model.SybevanCommon.Loader
{
    using System;
    using System.ComponentModel.Composition.Hosting;
    using System.Reflection;

    using PelreLin.Common.Log;

    /// <summary>
    /// Service:Mefアセンブリローダクラス
    /// </summary>
    public class MefAssemblyLoader
    {
        /// <summary>アセンブリ</summary>
        private Assembly asm = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">DLLファイルパス名</param>
        public MefAssemblyLoader(string path)
        {
            // A null or empty path throws before anything is logged or loaded. Errors from
            // Assembly.LoadFrom propagate to the caller.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path");
            }
            Logger.WriteInfo("AssemblyLoader.AssemblyLoader: Start (path = {0})", path);

            // アセンブリロード
            asm = Assembly.LoadFrom(path);
        }

        /// <summary>
        /// アセンブリからの指定型取得
        /// </summary>
        /// <typeparam name="T">型</typeparam>
        /// <returns>型</returns>
        public T GetInstance<T>() where T : class
        {
            Logger.WriteInfo("AssemblyLoader.GetInstance: Start (type = {0})", typeof(T));
            try
            {
                var catalog = new AssemblyCatalog(asm);
                var container = new CompositionContainer(catalog);
                // This throws, so the method returns null, when the assembly has no export of T or
                // has more than one.
                return container.GetExportedValue<T>();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "AssemblyLoader.GetInstance: Exception");
                return null;
            }
        }
    }
}
