/*
 * Wraps one ResourceManager over the assembly's embedded Properties.Resources table, with a
 * culture picked once in the static constructor from the host's language option. Every getter
 * checks the shared _rm for null and catches exceptions, printing the message to the console and
 * returning a fallback (a default string, null or an empty string) instead of throwing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Reflection;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	/// <summary>
	/// 使用该类替代系统资源管理器
	/// 并且只能从程序集文件中获取资源（EmbeddedResource）
	/// <code>
	/// 示例:
	/// 1.得到字符串资源
	/// string s = ResManager.GetString("test");
	/// 
	/// 2.得到图片资源
	/// Image img = ResManager.GetImage("test1");
	/// </code>
	/// </summary>
	public class ResManager
	{
		private static string language = "zh-CHS";
		static ResManager()
		{
		    try
			{
                // The value is lower-cased so that, for example, "ZH-CHS" matches the "zh-chs"
                // case and yields the zh-CHS culture; an unmatched language leaves _ci null, so
                // lookups use the thread's current UI culture.
                language = Options.Language.ToString().ToLower();
                switch (language.ToLower())
                {
                    case "en":
                        _ci = new CultureInfo("en-US");
                        break;
                    case "de":
                        _ci = new CultureInfo("de");
                        break;
                    case "es":
                        _ci = new CultureInfo("es");
                        break;
                    case "fr":
                        _ci = new CultureInfo("fr");
                        break;
                    case "it":
                        _ci = new CultureInfo("it");
                        break;
                    case "zh-chs":
                        _ci = new CultureInfo("zh-CHS");
                        break;
                    default:
                        break;
                }

				// If reading the option throws, this line is skipped and _rm stays null, so every
				// getter returns its fallback.
				_rm = new ResourceManager("DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Static field initializers run before the static constructor body, so these null
		/// assignments never overwrite the values set above.
		/// </summary>
		static ResourceManager _rm = null;
		static CultureInfo _ci = null;

		/// <summary>
		/// 获取字符串资源
		/// </summary>
		/// <param name="keyName">字符串的名称</param>
		/// <param name="DefaultString">如果资源中不包含该字符串，那该参数值将被做为返回值返回</param>
		/// <returns>使用参数指定的字符串</returns>
		public static string GetString(string keyName, string DefaultString)
		{
			try
			{
				if(_rm != null)
				{
					// A missing key yields null here, which selects DefaultString; the
					// one-argument overload passes the key itself as that default.
					string str = _rm.GetString(keyName, _ci);
					if(str != null) return str;
					else return DefaultString;
				}
				else return DefaultString;
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				return DefaultString;
			}
		}

		/// <summary>
		/// 获取字符串资源
		/// </summary>
		/// <param name="keyName">字符串的名称</param>
		/// <returns>使用参数指定的字符串,如果没找到该字符串，那将使用字符串的名称作为返回值返回</returns>
		public static string GetString(string keyName)
		{
			return GetString(keyName, keyName);
		}

		/// <summary>
		/// 获取图像资源
		/// </summary>
		/// <param name="keyName">图像资源的名称</param>
		/// <returns>使用参数指定名称获取的图像资源，如果没找到那将返回null</returns>
		public static Image GetImage(string keyName)
		{
			Object resource = null;
			try
			{
				if(_rm != null)
				{
					resource = _rm.GetObject(keyName, _ci);
					// A resource that exists but is not an Image also yields null.
					if(resource is Image)
						return (Image)resource;
					else return null;
 				}
				else return null;
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// 获取指定名称资源的流
		/// </summary>
		/// <param name="keyName">资源的名称</param>
		/// <returns>资源的流</returns>
		public static Stream GetStream(string keyName)
		{
			try
			{
				if(_rm != null)
					return _rm.GetStream(keyName, _ci);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
					return null;
			}
			return null;
		}

		/// <summary>
		/// 获取指定文件内容
		/// </summary>
		/// <param name="keyName">文件名称</param>
		/// <returns>文件内容</returns>
		public static string GetTextFile(string keyName)
		{
			try
			{
				if(_rm != null)
				{
					// The bytes are decoded as UTF-8, so bytes 0x41 0x42 give "AB";
					// a missing or non-byte[] resource makes bts null, and the resulting exception
					// is caught and returns "".
					byte[] bts = _rm.GetObject(keyName, _ci) as byte[];
					string result = System.Text.Encoding.UTF8.GetString(bts);
					return result;
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				return "";
			}
			return "";
		}

		/// <summary>
		/// 获取当前区域化信息
		/// </summary>
		public static CultureInfo CultureInfo
		{
			// Null when the host language matched no case.
			get{return _ci;}
		}
	}
}
