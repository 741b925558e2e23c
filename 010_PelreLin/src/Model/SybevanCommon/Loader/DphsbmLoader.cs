/*
 * Finds DLDPHSBM.dll through an install folder recorded in the 32-bit view of the local machine
 * registry and wraps it in an AssemblyLoader, passing both instance lookups straight through.
 */
using Microsoft.Win32;
using PelreLin.Model.Io;
using System.IO;

namespace PelreLin.Model.SybevanCommon.Loader {
  public class DphsbmLoader {

    private static readonly string REGISTRY_DLDPHSBM_SUBKEY = @"SOFTWARE\Torritix\Torritix Printer Hub";
    private static readonly string REGISTRY_DLDPHSBM_NAME = "InstallFolder";
    private static readonly string DLDPHSBM_FILENAME = "DLDPHSBM.dll";

    private AssemblyLoader _loader;
    public DphsbmLoader() {
      string path = GetFilePath();
      _loader = new AssemblyLoader(path);
    }

    public T GetInstance<T>() where T : class { return _loader.GetInstance<T>(); }

    public object GetInstance(string typeName) { return _loader.GetInstance(typeName); }

    private string GetFilePath() {
      // Registry32 makes a 64-bit process read the same keys that a 32-bit installer wrote.
      RegistryIo io = new RegistryIo(RegistryHive.LocalMachine, REGISTRY_DLDPHSBM_SUBKEY, RegistryView.Registry32);
      string installFolder = (string)io.Load(REGISTRY_DLDPHSBM_NAME);

      return Path.Combine(installFolder, DLDPHSBM_FILENAME);
    }
  }
}
