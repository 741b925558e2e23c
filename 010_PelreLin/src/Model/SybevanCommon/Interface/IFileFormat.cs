/*
 * Describes an upload file format, with flags for page bundling and password support.
 */
using System;

namespace PelreLin.Model.SybevanCommon.Interface
{
    public interface IFileFormat
    {
        string FormatId { get; }	//	子ファイル種別ID
        string Type { get; }		//	子ファイル種別
        string DisplayName 			//	代表ファイル種別名
        {
            get;
        }
        bool CanSelectBundling { get; }
        bool CanSetPassword { get; }

    }
}
