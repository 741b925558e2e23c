/*
 * Loads one assembly from a file path, keeps its public types, and builds objects from them on
 * request. The generic lookup takes the first exported class that can be assigned to T and has a
 * public parameterless constructor, and remembers that type per T. The string lookup asks the
 * assembly for a type by its full name. Both lookups log errors and return null instead of
 * throwing.
 */
using PelreLin.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelreLin.Model.SybevanCommon.Loader {
  /// <summary>
  /// アセンブリロードクラス
  /// </summary>
  public class AssemblyLoader {
    Assembly _asm;
    Type[] _exportedTypes;
    /// <summary>
    /// Only successful lookups are stored, so a T with no match is searched again on every call.
    /// </summary>
    Dictionary<Type, Type> _cache = new Dictionary<Type, Type>();

    /// <summary>
    /// Assembly.LoadFrom failures are not caught here, so a path that cannot be loaded fails
    /// construction.
    /// </summary>
    public AssemblyLoader(string path) {
      if (string.IsNullOrEmpty(path)) { throw new ArgumentException("path"); }
      Logger.WriteInfo("AssemblyLoader.AssemblyLoader: Start (path = {0})", path);

      _asm = Assembly.LoadFrom(path);
      _exportedTypes = _asm.GetExportedTypes();
    }

    /// <summary>
    /// 指定した型のインスタンスを取得します。
    /// </summary>
    /// <typeparam name="T">取得する型</typeparam>
    /// <returns>T型のオブジェクト。存在しない場合はnull</returns>
    public T GetInstance<T>() where T : class {
      Logger.WriteInfo("AssemblyLoader.GetInstance: Start (type = {0})", typeof(T));
      try {
        var target = typeof(Type);
        // On a miss, TryGetValue resets target to null, and the return below turns that into a
        // null result when nothing matches.
        if (!_cache.TryGetValue(typeof(T), out target)) {
          var query =
            from type in _exportedTypes
            where type.IsClass && typeof(T).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
            select type;

          if (query.Count() != 0) {
            Logger.WriteInfo("AssemblyLoader.GetInstance: Object found (count = {0})", query.Count());
            // With several matches, the first in exported-type order wins and stays fixed for T.
            target = query.First();
            _cache.Add(typeof(T), target);
            Logger.WriteInfo("AssemblyLoader.GetInstance: target = {0}", target);
          } else {
            Logger.WriteWarning("AssemblyLoader.GetInstance: No object found");
          }
        }

        return (target != null) ? Activator.CreateInstance(target) as T : default(T);
      } catch (Exception e) {
        Logger.WriteError(e, "AssemblyLoader.GetInstance: Exception");
        return default(T);
      }
    }

    /// <summary>
    /// 指定した型のインスタンスを取得します。
    /// </summary>
    /// <param name="typeName">取得する型名</param>
    /// <returns>指定した型のオブジェクト。存在しない場合はnull</returns>
    public object GetInstance(string typeName) {
      try {
        if (string.IsNullOrEmpty(typeName)) { throw new ArgumentException("typeName"); }
        Logger.WriteInfo("AssemblyLoader.GetInstance: Start (type = {0})", typeName);

        // The name must match exactly, case included; an unknown name throws here and the catch
        // returns null.
        Type targer = _asm.GetType(typeName, true, false);
        return Activator.CreateInstance(targer);

      } catch (Exception e) {
        Logger.WriteError(e, "AssemblyLoader.GetInstance: Exception");
        return null;
      }
    }
  }
}
