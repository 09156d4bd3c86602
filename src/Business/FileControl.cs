/*
 * Wraps file system, upload and XML template work for the web application, turning virtual paths
 * into physical ones with Server.MapPath of the current HttpContext, so the methods that use it
 * need a live request. Folder creation walks a path segment by segment, and FileWrite relies on it
 * to prepare the target folder before writing. The XML methods load a file through LoadXml, find a
 * Template element by its name attribute and a Resource beneath it by its tag attribute with
 * XPath, change the tree and save it back to the same path. Most methods report results as integer
 * codes whose meaning differs from method to method, and catch exceptions to return those codes.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Web;

namespace Business
{
	public class FileControl
	{
		public FileControl()
		{}
		public void OutPutDoc(string OutFileName,string OutString)
		{
			// Clearing first drops anything already buffered so the download holds only OutString;
			// Response.End then stops the rest of the page from being sent.
			HttpContext.Current.Response.Clear();
			HttpContext.Current.Response.Buffer=true; 
			HttpContext.Current.Response.Charset = "GB2312"; 
			// .doc is appended to OutFileName, and the body is sent as GB2312 text with a Word
			// content type so the browser treats it as a document.
			HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename="+OutFileName+".doc"); 
			HttpContext.Current.Response.ContentEncoding=System.Text.Encoding.GetEncoding("GB2312"); 
			HttpContext.Current.Response.ContentType = "application/ms-word"; 
			HttpContext.Current.Response.Write (OutString); 
			HttpContext.Current.Response.End() ;
		}
		//创建文件夹
		public int CreateFolder(string FolderPath)
		{
			string spath=FolderPath;
			string paths=string.Empty;
			// A path with no slash is rejected with 0.
			if (spath.LastIndexOf("/")<0)
				return 0;
			string[]tempPath=spath.Split('/');
			// Segment 0, before the first slash, and the last segment, after the final slash, are
			// skipped: "/upload/img/" splits into "", "upload", "img", "" and creates "/upload/"
			// and then "/upload/img/".
			for (int i=1;i<tempPath.Length -1;i++)
			{
				// An empty inner segment, as in "/a//b/", returns 0 without creating the rest.
				if (tempPath[i]=="")
					return 0;
				if (i==1)
					paths="/" +tempPath[i] +"/";
				else
					paths=paths+tempPath[i] +"/";

				// Folders are created from the outermost inward, so each parent exists before its
				// child; a failure stops the walk with 0 and the folders already made remain.
				if (!fPath(paths))
					return 0;
			}
			return 1;
		}
		private static bool fPath(string FolderPath)
		{   
			// An existing folder counts as success; creation errors are turned into false.
			string fpath=HttpContext.Current.Server.MapPath(FolderPath);
			if (!Directory.Exists(fpath))
			{  
				try
				{
					Directory.CreateDirectory(fpath);
					return true;
				}
				catch
				{
					return false;
				}  
			}
			return true;
		}
		//删除文件夹
		public  int DeleteFolder(string FolderPath)
		{   
			string fpath=HttpContext.Current.Server.MapPath(FolderPath);
			if (Directory.Exists(fpath))
			{
				try
				{
					// Directory.Delete without recursion throws on a non-empty folder, and then
					// 0 is returned: the folder was not deleted.
					Directory.Delete(fpath);
					return 1;
				}
				catch
				{
					return 0;
				}
			}
			else
				return 0;	
		}

		//判断文件是否存在
		public bool FileExitsts(string FilePath)
		{   
			if (File.Exists(HttpContext.Current.Server.MapPath(FilePath)))
				return true;
			else
				return false;
		}
    //获取目录中的所有文件
    public DataTable GetDirFiles(string path) 
    {
      path = HttpContext.Current.Server.MapPath(path);
      string[] dirsfiles = Directory.GetFiles(path);
      DataTable dt = GetFileListTable(dirsfiles);

      return dt;
    }
    //获取目录中的所有文件(根据匹配条件列出文件如*.doc)
    public DataTable GetDirFiles(string path,string filename)
    {
      path = HttpContext.Current.Server.MapPath(path);  
      string[] dirsfiles = Directory.GetFiles(path,filename);
      DataTable dt = GetFileListTable(dirsfiles);

      return dt;
    }
    //从数组DataTable中构造Table
    private DataTable GetFileListTable(string[] dirsfiles)
    {
      DataTable dt = new DataTable();
      //构造列//
      DataColumn dc = dt.Columns.Add("Id", System.Type.GetType("System.Int32"));
      dc.AllowDBNull = false;//非空//
      dc.Unique = false;//是否是主键//
      dt.Columns.Add("tempname", System.Type.GetType("System.String"));
      dt.Columns.Add("creattime", System.Type.GetType("System.String"));
     
      DataRow drow;
      //添加行
      for(int i=0;i<dirsfiles.Length;i++)
      {
        drow = dt.NewRow();
        drow["Id"] = i;
        // tempname holds the name without its folder, and the creation time goes into the string
        // column creattime.
        drow["tempname"] = Path.GetFileName(dirsfiles[i]);
        drow["creattime"] = File.GetCreationTime(dirsfiles[i]);
        dt.Rows.Add(drow);
      }
      return dt;
    }
    //得到上载文件的完整路径(须位于上载目录内)
    private static string GetUpFilePath(string UpPath, string UpFileName)
    {
      // Both paths go through GetFullPath so segments such as .. are collapsed before the
      // comparison.
      string folder = Path.GetFullPath(HttpContext.Current.Server.MapPath(UpPath));
      string target = Path.GetFullPath(HttpContext.Current.Server.MapPath(UpPath) + UpFileName);
      // The trailing separator keeps a sibling folder such as upload2 from passing as inside
      // upload.
      string root = folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      // A name resolving outside the upload folder throws ArgumentException, which both UpFiles
      // overloads catch and report as false.
      if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        throw new ArgumentException("Invalid file name.", "UpFileName");
      return target;
    }
    //使用ASP.NET的HtmlInputFile上载文件
    public bool UpFiles(System.Web.UI.HtmlControls.HtmlInputFile File, string UpPath, string UpFileName)
		{
			try
			{
				// The target is checked before the folder exists, since GetFullPath works on paths
				// that are not yet on disk.
				string target = GetUpFilePath(UpPath, UpFileName);
				if (!Directory.Exists(HttpContext.Current.Server.MapPath(UpPath)))
					Directory.CreateDirectory(HttpContext.Current.Server.MapPath(UpPath));
				File.PostedFile.SaveAs(target);
				return true;
			}
			catch
			{
				// Any failure, from the path check, folder creation or SaveAs, gives false.
				return false;
			}

    }
    //使用ASP.NET的FileUpload上载文件
    public bool UpFiles(HttpPostedFile File, string UpPath, string UpFileName)
		{
			try
			{
        string target = GetUpFilePath(UpPath, UpFileName);
        if (!Directory.Exists(HttpContext.Current.Server.MapPath(UpPath)))
					Directory.CreateDirectory(HttpContext.Current.Server.MapPath(UpPath));
        File.SaveAs(target);
				return true;
			}
			catch
			{
				return false;
			}

    }
    //读文件（返回文件内容）
    public string FileRead(string FilePath, string FileEncoding)
		{
			string strFileContent=string.Empty;
      string path = HttpContext.Current.Server.MapPath(FilePath);
      // The reader is created outside the try, so a missing file or unknown encoding name throws
      // to the caller; only errors while reading give an empty string.
      using (StreamReader sr = new StreamReader(path, System.Text.Encoding.GetEncoding(FileEncoding)))
        {
					try
					{
            strFileContent = sr.ReadToEnd();
					}
					catch
					{}
				}
				return strFileContent;
		}
    //创建/写入文件
    public int FileWrite(string FileSavePath, string FileContent, string FileEncoding)
		{
			int i=1;
			// Keeps everything up to and including the last slash, so "/html/a/page.htm" gives
			// "/html/a/"; with no slash the result is empty, CreateFolder rejects it and 2 is
			// returned.
			string htmlSavePath=FileSavePath.Substring (0,FileSavePath.LastIndexOf('/')+1);
			if (CreateFolder(htmlSavePath)==0)
				return 2;
			string path = HttpContext.Current.Server.MapPath(FileSavePath);
      try
      {
          // false overwrites any existing file instead of appending to it.
          using (StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.GetEncoding(FileEncoding)))
          {
              sw.Write(FileContent);
              sw.Flush();
          }
      }
      catch
      {
          i = 0;//写入文件时发生异常
      }
			return i;
		}
		//删除文件
		public int FileDelete(string FilePath)
		{
			// A file that does not exist counts as deleted and returns 1; 0 comes only when
			// File.Delete throws.
			int i=1;
			string strPath=HttpContext.Current.Server.MapPath(FilePath);
			if (File.Exists(strPath))
			{
				try
				{
					File.Delete(strPath);
				}
				catch
				{
					i=0;
				}
			}
			return i;
		}
    //用年月日分秒现在时间来表示文件名
    public string GetFileName()
    {
      // 14 digits of local time to the second, followed by 6 random digits from Next(100000,
      // 999999), whose upper bound is excluded, so names are 20 characters long.
      string filename = System.DateTime.Now.ToString("yyyyMMddHHmmss");
      // Seeding from a new Guid's hash gives each call its own seed instead of one taken from the
      // clock.
      Random ran = new Random(System.Guid.NewGuid().GetHashCode());
      filename = filename + ran.Next(100000, 999999);

      return filename;
    }
    //读Xml节点
    public XmlNode ReadXmlNode(string XmlFilePath, string ParentNodeName)
		{
			XmlDocument XmlDoc=LoadXml(XmlFilePath);
			if(XmlDoc!=null)
			{
				try
				{
					XmlNode xNode;
          // Searches the whole document for a Template whose name attribute equals ParentNodeName;
          // null comes back when none is found or the file failed to load.
          xNode = XmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
					return xNode;
				}
				catch
				{
					return null;
				}
			}
			return null;
		}
    //读Xml节点
    public string ReadXmlNode(string XmlFilePath, string ParentNodeName, string ChildNodeName)
		{
			XmlDocument XmlDoc=LoadXml(XmlFilePath);
      string readStr;
			if(XmlDoc!=null)
			{
				try
				{
					XmlNode xNode,sNode;
					xNode=XmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
					// The path starts with ".//", so only Resources inside xNode are searched.
					sNode=xNode.SelectSingleNode(".//Resource[@tag='" + ChildNodeName + "']");
          // Returns the text of the Resource's first child node; a missing Template, Resource or
          // child throws here and becomes an empty string.
          readStr = sNode.ChildNodes[0].InnerText;
          return readStr;
				}
				catch
				{
					return "";
				}
			}
			return "";
		}
    //添加Xml节点
    public int InsertXmlNode(string XmlFilePath, string ParentNodeName, string ParentNodeAttribute, string ParentNodeAttributeValue, string ChildNodeName, string ChildNodeAttribute, string ChildNodeAttributeValue, string ChildNodeAttributeInnerText)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			// A missing or unreadable file makes LoadXml return null, and this line then throws to
			// the caller.
			XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeAttributeValue + "']");
			// A missing Template is created together with its Resource.
			if(RootNode==null)
			{
				XmlNode SubNode=RootNode?.SelectSingleNode(".//Resource[@tag='" + ChildNodeAttributeValue + "']");
				if (SubNode==null)
				{
					//创建节点和属性
					XmlElement Root=objXmlDoc.CreateElement(ParentNodeName);
					Root.SetAttribute(ParentNodeAttribute,ParentNodeAttributeValue);
					XmlElement sub=objXmlDoc.CreateElement(ChildNodeName);
					sub.SetAttribute(ChildNodeAttribute,ChildNodeAttributeValue);
					sub.InnerText =ChildNodeAttributeInnerText;
					try
					{
						//添加元素级到结构级中
						Root.AppendChild(sub);
						// The new Template with its single Resource becomes the last child of the
						// document element.
						objXmlDoc.DocumentElement.AppendChild(Root);
						objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
					}
					catch
					{
						fs=3;//错误
					}
				}
				else
					fs=2;//节点已存在
			}
			else
				fs=0;//没有父节点
			// Returns 1 when created, 3 when appending or saving throws, and 0 when a Template
			// with that name already exists.
			return fs;
		}
    //添加父节点
    public int InsertXmlNode(string XmlFilePath, string ParentNodeName, string ParentNodeAttribute, string ParentNodeAttributeValue)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			// ParentNodeName sets the element name of the new node, while the existence check
			// always looks for Template elements.
			XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeAttributeValue + "']");
			if(RootNode==null)
			{
				//创建节点和属性
				XmlElement Root=objXmlDoc.CreateElement(ParentNodeName);
				Root.SetAttribute(ParentNodeAttribute,ParentNodeAttributeValue);
				try
				{
					objXmlDoc.DocumentElement.AppendChild(Root);
					objXmlDoc.Save(HttpContext.Current.Server.MapPath( XmlFilePath));
				}
				catch
				{
					fs=2;//错误
				}
			}
			else
				fs=1;//节点已存在
			// Returns 1 when the Template was added or already existed, and 2 when appending or
			// saving throws.
			return fs;
		}
    //添加子节点
    public int InsertXmlNode(string XmlFilePath, string ParentNodeName, string ChildNodeName, string ChildNodeAttribute, string ChildNodeAttributeValue, string ChildNodeAttributeInnerText)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
			// A missing Template leaves RootNode null, so this line throws outside the try and the
			// exception reaches the caller.
			XmlNode SubNode=RootNode.SelectSingleNode(".//Resource[@tag='" + ChildNodeAttributeValue + "']");
			if (SubNode==null)
			{
				//创建节点和属性
				XmlElement sub=objXmlDoc.CreateElement(ChildNodeName);
				sub.SetAttribute(ChildNodeAttribute,ChildNodeAttributeValue);
				sub.InnerText =ChildNodeAttributeInnerText;
				try
				{
					//添加元素级到结构级中
					RootNode.AppendChild(sub);
					// Appending a node already in the tree moves it, so the Template ends up as
					// the last child of the document element.
					objXmlDoc.DocumentElement.AppendChild(RootNode);
					objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
				}
				catch
				{
					fs=2;//错误
				}
			}
			else
				fs=0;//节点已存在
			// Returns 1 when added, 0 when a Resource with that tag already exists, and 2 when
			// appending or saving throws.
			return fs;
		}
    //修改XML节点
    public int EditXmlNode(string XmlFilePath, string ParentNodeName, string ChildNodeName, string ChildNodeNameInfo)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			if (objXmlDoc!=null)
			{
				try
				{
					XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
					// Any missing node throws inside the try, so 0 is returned and nothing is
					// saved.
					XmlNode SubNode=RootNode.SelectSingleNode(".//Resource[@tag='" + ChildNodeName + "']");
					SubNode.InnerText =ChildNodeNameInfo;
					objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
				}
				catch
				{
					fs=0;
				}
			}
			return fs;
		}
    //修改Xml节点(重载从一个父节点开始读取所有节点)
    public int EditXmlNode(string XmlFilePath, string ParentNodeName, string[,] ChildNodeAttributes)
		{
			// Unlike the other edit method, 0 here means success and 1 failure.
			int fs=0;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			if (objXmlDoc!=null)
			{
				try
				{
					// This overload looks for a websiteinfo element, not a Template.
					XmlNode RootNode=objXmlDoc.SelectSingleNode("//websiteinfo[@name='" + ParentNodeName + "']");
					// Length counts every cell of the two-column array, so halving it gives the
					// row count: a 3 by 2 array has Length 6 and loops 3 times, with the tag in
					// column 0 and the new text in column 1.
					for (int i=0;i<ChildNodeAttributes.Length /2;i++)
					{
						XmlNode SubNode=RootNode.SelectSingleNode(".//Resource[@tag='" + ChildNodeAttributes[i,0] + "']");
						SubNode.InnerText =ChildNodeAttributes[i,1];
					}
					// The save happens once after all rows; a missing tag throws before it, so
					// none of the changes are written.
					objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
				}
				catch
				{
					fs=1;
				}
			}
			return fs;
		}
		
    //删除节点
    public int DeleteNode(string XmlFilePath, string ParentNodeName)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			if (objXmlDoc!=null)
			{
        try
				{
					//在XML结构中寻找匹配该属性的结点 
					XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
					//在XML结构中找到包含结点的根元素 
					XmlNode rootElem=objXmlDoc.DocumentElement.ChildNodes.Item(0); 
					//从父元素中移除这个要删除的结点元素 
					rootElem.ParentNode.RemoveChild(RootNode);
					//保存XML文件修改 
					objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
				}
				catch
				{
					fs=0;
				}
			}
			return fs;
		}
		
    //删除节点
    public int DeleteNode(string XmlFilePath, string ParentNodeName, string ChildNodeName)
		{
			int fs=1;
			XmlDocument objXmlDoc=LoadXml(XmlFilePath);
			if (objXmlDoc!=null)
			{
				try
				{
					XmlNode RootNode=objXmlDoc.SelectSingleNode("//Template[@name='" + ParentNodeName + "']");
					XmlNode SubNode=RootNode.SelectSingleNode(".//Resource[@tag='" + ChildNodeName + "']");
					// SubNode is found anywhere under RootNode. If it is not a direct child of
					// RootNode, RemoveChild throws and the method returns 0.
					RootNode.RemoveChild(SubNode);
					objXmlDoc.Save(HttpContext.Current.Server.MapPath(XmlFilePath));
				}
				catch (Exception e)
				{
					string s=e.Message;
					fs=0;
				}
			}
			return fs;
		}

		//导入XML文件
		public XmlDocument LoadXml(string XmlFileName)
		{
			string XmlFilePath=HttpContext.Current.Server.MapPath(XmlFileName);
			XmlDocument XmlDoc=new XmlDocument();
			// With no resolver, external resources such as a DTD named in the file are not fetched
			// while loading.
			XmlDoc.XmlResolver=null;
			try
			{
				XmlDoc.Load(XmlFilePath);
				return XmlDoc;
			}
			catch
			{
				// Any load failure, such as a missing file or malformed XML, gives null; callers
				// that check for null then return their default code.
				return null;
			}
		}
	}   //Class End
}
