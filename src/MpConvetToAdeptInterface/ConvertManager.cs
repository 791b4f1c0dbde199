/*
 * Converts schedules between project files that MPXJ can read or write and Torbevex .lzc
 * documents, in two mirrored pipelines reached through IConvertInterface. While the
 * MPXJ-to-Torbevex pipeline copies resources and the task tree, it fills dictionaries from MPXJ
 * unique ID to Torbevex ID, and the relation and assignment steps then read them. The reverse
 * pipeline uses no maps. It gives each MPXJ task the Torbevex task ID and each MPXJ resource the
 * Torbevex ID plus one, and later steps find them by those numbers. Dates cross between Java
 * milliseconds since 1970 and .NET ticks through ConvertDateTyep. Torbevex second counts for
 * durations and lags are scaled by the length of one standard workday.
 */
using System;
using System.Collections.Generic;
using MpConvetToAdeptInterface;
using Torbevex.DLL;
using net.sf.mpxj.reader;
using net.sf.mpxj;
using Task = Torbevex.DLL.Task;
using Resource = Torbevex.DLL.Resource;

namespace MpConvetToAdeptInterface
{
	/// <summary>
	/// Converts schedules in both directions between MPXJ-readable project files and Torbevex
	/// documents. Each direction runs in a fixed order: resources, base calendar, resource
	/// calendars, task hierarchy, relations, then assignments. Later steps look up IDs recorded by
	/// earlier ones, so the order cannot be changed freely.
	/// </summary>
	public class ConvertManager : IConvertInterface
	{
        //资源
        public const string m_strDllResField_DBResourceID = "AdeptDatabaseResourceID";
        /// <summary>
        /// Public string constants like this one are compiled into every assembly that references
        /// them, so a changed value reaches other callers only after they are rebuilt.
        /// </summary>
        public const string m_strDllResField_DBMaxUnits = "AdeptDatabaseResourceMaxUnits";

        //任务
        public const string m_strDllTaskField_DBEffort = "AdeptDatabaseTaskEffort";
        public const string m_strDllTaskField_DBAveEffortRatio = "AdeptDatabaseTaskAveEffortRatio";
        public const string m_strDllTaskField_DBDuration = "AdeptDatabaseTaskDuration";

		/// <summary>
		/// The class has no instance fields. Each conversion keeps its document, plan, project and
		/// ID maps in locals, so successive calls on one instance share nothing.
		/// </summary>
		public ConvertManager()
		{
		}

        /// <summary>
        /// 获得转换实例的指针。
        /// </summary>
        /// <returns>转换实例的指针。</returns>
        public IConvertInterface GetConvertInterface()
        {
            // The two conversion methods are explicit interface implementations and cannot be
            // called through a ConvertManager reference. Callers reach them through the
            // IConvertInterface returned here, which is this same object.
            return this;
        }

/// <summary>
/// 将MPJM6.0二进制文件转换成Torbevex二进制文件
/// </summary>
/// <param name="inputMpjxFile">MPJM6.0项目二进制文件绝对或相对路径名</param>
/// <param name="outputAdeptFile">Torbevex二进制文件绝对或相对路径名</param>
/// <returns>转换成功或失败</returns>
		bool IConvertInterface.ConvertMpjxFileToTorbevexFile(string inputMpjxFile, 
		                                                         string outputAdeptFile)
		{	
            // Returns false for an unsupported input or output extension, or when a conversion
            // step fails. Names shorter than four characters, and any exception from reading the
            // source file, are thrown to the caller instead.
            return ReadMpFileToTorbevexFile(inputMpjxFile,
                                                outputAdeptFile);
		}
		
/// <summary>
/// 将Torbevex二进制文件转换成MPJM6.0二进制文件
/// </summary>
/// <param name="inputAdeptFile">Torbevex二进制文件绝对或相对路径名</param>
/// <param name="outputMpjxFile">MPJM6.0项目二进制文件绝对或相对路径名</param>
/// <returns>转换成功或失败</returns>
		bool IConvertInterface.ConvertTorbevexFileToMpjxFile(string inputAdeptFile, 
		                                                         string outputMpjxFile)
		{
            // The contract is the same in the opposite direction: false for an unsupported
            // extension, an input document that does not open, or a failed step. Short names and
            // exceptions from MPXJ's writer are thrown.
            return ReadTorbevexFileToMpFile(inputAdeptFile,
                                                outputMpjxFile);
		}
		
		/// <summary>
		/// 将JAVA的时间格式转换成.NET的时间格式
		/// </summary>
		/// <param name="javaDate">原始JAVA时间</param>
		/// <returns>.NET的时间结构</returns>
		private static DateTime ConvertJavaDateToSystemDate(java.util.Date javaDate)
		{
			// getTime gives milliseconds since 1970-01-01 00:00 UTC. The result is built from raw
			// ticks, so its Kind is Unspecified and it shows the UTC clock time with no local
			// time-zone shift.
			long milliseconds = javaDate.getTime();

			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
			// This is the epoch in .NET milliseconds since year 1: 621355968000000000 ticks
			// divided by 10000 gives 62135596800000.
			long epochMilliseconds = epoch.Ticks / TimeSpan.TicksPerMillisecond;
			// Adding the offset moves the value onto the .NET scale, and multiplying by 10000
			// gives ticks; for example, getTime 86400000 yields 1970-01-02 00:00. A Java date
			// before .NET's year 1 gives negative ticks, and the DateTime constructor then throws
			// ArgumentOutOfRangeException.
			long ticks = (milliseconds + epochMilliseconds) * TimeSpan.TicksPerMillisecond;
			DateTime systemDateTime = new DateTime(ticks);

			return systemDateTime;
		}
		
		/// <summary>
		/// 将JAVA的时间格式转换成.NET的时间格式或将.NET的时间
		/// 格式转换成JAVA的时间结构
		/// </summary>
		/// <param name="javaDate">原始JAVA时间</param>
		/// <param name="systemDate">原始.NET时间</param>
		/// <param name="mod">javaDate->systemDate(mod = 0)</param>
		///                  或systemDate->javaDate(mod = 1)
		/// <returns>转换成功为真，否则为假</returns>
		private static bool ConvertDateTyep(ref java.util.Date javaDate, 
		                                        ref DateTime systemDate,
		                                        int mod)
		{
			// A mode other than 0 or 1 is the only path that returns false, and it leaves both ref
			// arguments untouched. Modes 0 and 1 either return true or throw.
			if ((mod != 0) && (mod != 1))
			{
				return false;
			}

			if (mod == 0)
			{
				// Mode 0 uses the same arithmetic as ConvertJavaDateToSystemDate and overwrites
				// systemDate, so the value the caller passed in is ignored.
				long milliseconds = javaDate.getTime();

				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
				long epochMilliseconds = epoch.Ticks / TimeSpan.TicksPerMillisecond;
				long ticks = (milliseconds + epochMilliseconds) * TimeSpan.TicksPerMillisecond;
				systemDate = new DateTime(ticks);
			}
			else if (mod == 1)
			{
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
				long epochMilliseconds = epoch.Ticks / TimeSpan.TicksPerMillisecond;
				// Ticks are divided down to whole milliseconds, so any sub-millisecond part is
				// dropped. The DateTime's Kind is ignored and its clock reading is taken as UTC,
				// so 2010-01-01 08:00 becomes 1262332800000 ms.
				long systemMilliseconds = systemDate.Ticks / TimeSpan.TicksPerMillisecond;
				long milliseconds = systemMilliseconds - epochMilliseconds;
				
				// A new Date object replaces whatever the caller passed by ref, so the Date each
				// caller creates beforehand is discarded.
				javaDate = new java.util.Date(milliseconds);
			}
			
			return true;
		}


        /// <summary>
        /// 转换关系类
        /// </summary>
        /// <param name="RelationType">原始关系类型</param>
        /// <returns>转换后的关系类型</returns>
        private static int ConvertRelationType(int RelationType, int mod)
        {
            // Maps relation type codes between the two formats. Mode 0 is MPXJ to Torbevex,
            // and mode 1 is the reverse. The two tables are inverses: 0→3, 1→0, 2→2, 3→1 one way,
            // and 3→0, 0→1, 2→2, 1→3 back. Any other code, or any other mode, yields -1.
            int ret = -1;

            if (mod == 0)
            {
                switch (RelationType)
                {
                    case 0:
                        ret = 3;
                        break;
                    case 1:
                        ret = 0;
                        break;
                    case 2:
                        ret = 2;
                        break;
                    case 3:
                        ret = 1;
                        break;
                    default:
                        ret = -1;
                        break;
                }
            }
            else if (mod == 1)
            {
                switch (RelationType)
                {
                    case 0:
                        ret = 1;
                        break;
                    case 1:
                        ret = 3;
                        break;
                    case 2:
                        ret = 2;
                        break;
                    case 3:
                        ret = 0;
                        break;
                    default:
                        ret = -1;
                        break;
                }
            }

            return ret;
        }


        /// <summary>
        /// 将mpjx工程文件中的时间转换
        /// 到Adept文件格式的时间
        /// </summary>
        /// <param name="mpjxDuration">mpjx文件中的时间</param>
        /// <param name="seconds">Adept中的时间</param>
        /// <param name="mod">mpjx->Adept(mod = 0)</param>
        ///                  或Adept->mpjx(mod = 1)
        /// <returns>转换成功为真，否则为假</returns>
        private bool ConvertDuration(ref Duration mpjxDuration,
                                            ref long seconds,
                                            int mod)
        {
            // Mode 1 turns seconds into whole calendar days of 86400 s. Integer division
            // truncates, so 129600 s (a day and a half) becomes 1 day, and anything under 86400 s
            // becomes 0 days.
            if (mod == 1)
            {
                //seconds转换为mp的工程中的时间单位
                TimeUnit days = TimeUnit.DAYS;
                int ndays = (int)(seconds / 60 / 60 / 24);
                mpjxDuration = Duration.getInstance(ndays, days);
            }
            else if (mod == 0)
            {
                //mp的工程中的时间单位转换为seconds
                double duration = mpjxDuration.getDuration();
                // Mode 0 chooses a factor by the lower-cased string form of the unit. Only the
                // strings y, mo, w, d, h and m are matched; any other unit returns false and
                // leaves seconds as it was.
                switch (mpjxDuration.getUnits().ToString().ToLower())
                {
                    case "y":
                        // The cast applies to duration before multiplying, so fractions are
                        // dropped first: 2.5 days gives 2 × 86400 = 172800 s. Years count as 365
                        // days and months as 30, measured in calendar time, not workdays.
                        seconds = (long)duration * 365L * 24L * 60L * 60L;
                        break;
                    case "mo":
                        seconds = (long)duration * 30L * 24L * 60L * 60L;
                        break;
                    case "w":
                        seconds = (long)duration * 7L * 24L * 60L * 60L;
                        break;
                    case "d":
                        seconds = (long)duration * 24L * 60L * 60L;
                        break;
                    case "h":
                        seconds = (long)duration * 60L * 60L;
                        break;
                    case "m":
                        seconds = (long)duration * 60L;
                        break;
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Measures one workday in seconds from the project's default calendar. The lag conversion
        /// in GetMpRelationToTorbevex uses this as the size of a day.
        /// </summary>
        private long GetMpWorkDaySeconds(ProjectFile projectFile)
        {
            ProjectCalendar projectCalendar = projectFile.getCalendar();
            ProjectCalendarHours[] hours = projectCalendar.getHours();

            long ret = 0;

            // Scans the per-day hours array in index order and sums the ranges of the first
            // non-null entry. For ranges 08:00–12:00 and 13:00–17:00 that is 14400 + 14400 = 28800
            // s.
            for (int i = 0; i < hours.GetLength(0); i++)
            {
                ProjectCalendarHours h = hours[i];
                if (h != null)
                {
                    for (int j = 0; j < h.getRangeCount(); j++)
                    {
                        DateRange dr = h.getRange(j);
                        java.util.Date dt1 = dr.getStart();
                        java.util.Date dt2 = dr.getEnd();
                        // Each range's length is end minus start in milliseconds, divided down to
                        // whole seconds, so a leftover fraction of a second is dropped.
                        long seconds = (dt2.getTime() - dt1.getTime()) / 1000;

                        ret += seconds;
                    }
                    // Stops after the first non-null entry even if it has no ranges. In that case,
                    // or when every entry is null, the result is 0.
                    break;
                }
            }

            return ret;
        }
        /// <summary>
        /// Reads the base calendar's standard workday in seconds, or returns -1 when
        /// GetBaseCalendar fails. The Torbevex-to-MPXJ task and relation steps divide durations and
        /// lags by this value.
        /// </summary>
        private long GetAdeptWorkDaySeconds(Baseline curPlan)
        {
            long ret = -1;

            Calendar cal = new Calendar();
            bool bSuccess = curPlan.GetBaseCalendar(cal);
            if (bSuccess)
            {
                ret = cal.GetWorkSecondsOfStandardWorkDay();
            }
            cal.Dispose();

            return ret;
        }
        /// <summary>
        /// Runs the MPXJ-to-Torbevex direction. It checks both extensions, reads the source with an
        /// MPXJ reader and fills a new document's current plan step by step. It calls SaveFile only
        /// after every step succeeds, so a failed step writes nothing to outputFile.
        /// </summary>
        private bool ReadMpFileToTorbevexFile(string inputFile,
                                                        string outputFile)
        {
            string extension;
            bool bSuccess;
            #region //参数检测
            // A name shorter than four characters throws instead of returning false, and a null
            // name throws a NullReferenceException at the Length access.
            if (inputFile.Length < 4
                || outputFile.Length < 4)
            {
                throw new Exception("This inputfile or outputfile name is invalid.");
            }

            //判断输入文件类型
            int iDotIndex = inputFile.LastIndexOf('.');
            int ilength = inputFile.Length;
            // The extension is everything from the last dot, compared case-insensitively. For
            // example, "Plan.MPP" gives ".mpp", and a name without a dot has none.
            extension = (iDotIndex < 0) ? "" : inputFile.Substring(iDotIndex, ilength - iDotIndex);
            extension = extension.ToLower();
            // Only these source extensions are accepted. Any other, or a name with no dot, returns
            // false before anything is read.
            switch (extension)
            {
                case ".mpp":
                case ".xml":
                case ".mpx":
                case ".mpd":
                case ".mspdi":
                    break;
                default:
                    return false;
            }

            //判断输出文件类型
            iDotIndex = outputFile.LastIndexOf('.');
            ilength = outputFile.Length;
            extension = (iDotIndex < 0) ? "" : outputFile.Substring(iDotIndex, ilength - iDotIndex);
            extension = extension.ToLower();
            // The target must end in .lzc, compared case-insensitively, so a name ending in .LZC
            // is accepted as well.
            switch (extension)
            {
                case ".lzc":
                    break;
                default:
                    return false;
            }
            #endregion

            //使用合适的读写器读取输入文件
            //截至到6.0版本，所有mpxj支持的读取工程文件类型为：
            //PlaninProjectReader，PrimaveraPMReader，PrimaveraXERFileReader，
            //MPXReader，MPDReader，MicrosoftProjectReader，MSProjectReader，
            //MSPDIReader，PhoenixImporter
            ProjectReader reader = net.sf.mpxj.reader.ProjectReaderUtility.getProjectReader(inputFile);
            // MPXJ picks the reader from the file name. A missing or unreadable file makes read
            // throw, and nothing here catches it.
            net.sf.mpxj.ProjectFile projectFile = reader.read(inputFile);

            //创建Torbevex工程文档和新的Baseline计划
            Document doc = new Document();
            bSuccess = doc.CreateNewFile();
            Baseline curPlan = new Baseline();
            // All data is written into the current plan of a freshly created document. Nothing is
            // read from an existing Torbevex file.
            bSuccess = doc.GetCurrentPlan(curPlan);

            //创建资源、任务ID映射表，用于建立任务分配关系
            Dictionary<int, int> taskIDMap = new Dictionary<int, int>();
            // Both maps go from MPXJ unique ID to Torbevex ID. The relation and assignment
            // steps depend on them being filled first.
            Dictionary<int, int> resourceIDMap = new Dictionary<int, int>();

            //读取mpjx工程中的资源信息到Torbevex工程文档
            bSuccess = GetMpResourcesToTorbevex(projectFile,
                                                curPlan,
                                                resourceIDMap);
            // Each check below returns at once on false, so SaveFile is reached only when all six
            // steps succeed.
            if (bSuccess == false)
            {
                return false;
            }

            //读取mpjx工程中的日历信息到Torbevex工程文档
            bSuccess = GetMpCalendarsToTorbevex(projectFile,
                                                curPlan);
            if (bSuccess == false)
            {
                return false;
            }
            
            //读取mpjx工程中的资源日历信息到Torbevex工程文档
            bSuccess = GetMpResourceCalendarsToTorbevex(projectFile,
                                                curPlan,
                                                resourceIDMap);
            if (bSuccess == false)
            {
                return false;
            }           
            
            //读取mpjx工程中的工作分解结构信息到Torbevex工程文档
            bSuccess = GetMpHierarchyTaskToTorbevex(projectFile,
                                                curPlan,
                                                taskIDMap);
            if (bSuccess == false)
            {
                return false;
            } 
            
            //读取mpjx工程中的工作分解结构之间关系信息到Torbevex工程文档
            bSuccess = GetMpRelationToTorbevex(projectFile,
                                                curPlan,
                                                taskIDMap);
            if (bSuccess == false)
            {
                return false;
            } 
            
            //读取mpjx工程中的工作分解结构资源分配信息到Torbevex工程文档
            bSuccess = GetMpAssignmentsToTorbevex(projectFile,
                                              curPlan,
                                              taskIDMap,
                                              resourceIDMap);
            if (bSuccess == false)
            {
                return false;
            }
                        
            //保存到目标文件
            bSuccess = doc.SaveFile(outputFile);
            // The conversion's result is whatever SaveFile reports.
            return bSuccess;
        }
        /// <summary>
        /// Adds a Torbevex resource for every MPXJ resource that has a name and records each pair
        /// of unique ID and Torbevex ID. Unnamed resources are skipped and get no entry, so their
        /// calendars and assignments are skipped later too. Returns false only when AddResource
        /// fails.
        /// </summary>
        private bool GetMpResourcesToTorbevex(ProjectFile projectFile,
                                                    Baseline curPlan,
                                                    Dictionary<int, int> resourceIDMap)
        {
            java.util.List vAllResource = projectFile.getAllResources();
            if (vAllResource != null)
            {
                for (int i = 0; i < vAllResource.size(); i++)
                {
                    net.sf.mpxj.Resource mpResource = (net.sf.mpxj.Resource)vAllResource.get(i);
                    if (mpResource.getName() != null)
                    {
                        //创建Torbevex的资源
                        using (Resource resource = new Resource())
                        {
                            //向计划添加资源
                            bool bSuccess = curPlan.AddResource(resource);
                            if (bSuccess == false)
                            {
                                return false;
                            }

                            //将MP资源内容转变成Torbevex的资源内容
                            bSuccess = CopyMpResourceToAdeptResource(mpResource, resource);

                            //建立资源ID映射表，用于建立分配关系
                            try
                            {
                                // For a repeated unique ID, Add throws ArgumentException, and the
                                // exception is swallowed. The first resource keeps the entry, and
                                // the later one stays in the plan with no mapping: two resources
                                // that both have unique ID 5 map only the first.
                                resourceIDMap.Add(mpResource.getUniqueID().intValue(), resource.GetID());
                            }
                            catch (System.ArgumentException)
                            { }
                        }
                    }
                }
            }

            return true;
        }
                        
        /// <summary>
        /// Copies the name, notes and three cost figures. Each cost is read as a Number and
        /// converted with doubleValue. Always returns true.
        /// </summary>
        private bool CopyMpResourceToAdeptResource(net.sf.mpxj.Resource sourResource,
                                            Resource destResource)
        {             
            //名称
            destResource.Name = sourResource.getName();
            //备注
            destResource.Note = sourResource.getNotes();

            //额外费用
            destResource.OvertimeCost = sourResource.getOvertimeCost().doubleValue();
            //工时费
            destResource.Cost = sourResource.getCost().doubleValue();
            //每次使用费
            destResource.CostPerUse = sourResource.getCostPerUse().doubleValue();
                        
            return true;
        }

        private bool GetMpHierarchyTaskToTorbevex(ProjectFile projectFile,
                                    Baseline curPlan,
                                    Dictionary<int, int> taskIDMap)
        {
            //获得工程树根下1级任务
            java.util.List vAllTask = projectFile.getChildTasks();
            net.sf.mpxj.Task mpRootTask = (net.sf.mpxj.Task)vAllTask.get(0);
            
            //获得根任务
            Task rootTask = new Task();
            curPlan.GetRootTask(rootTask);
            //复制项目信息
            CopyMpTaskToAdeptTask(mpRootTask, rootTask);
            try
            {
                // Mapping the root lets relations and assignments that refer to the summary task
                // find it.
                taskIDMap.Add(mpRootTask.getUniqueID().intValue(), rootTask.GetID());
            }
            catch (System.ArgumentException)
            { }

            // Starts the recursion under the root's Torbevex ID, so the first level of subtasks
            // becomes children of the plan's root.
            GetMpHierarchyTaskToTorbevex(mpRootTask,
                                            rootTask.GetID(),
                                            curPlan,
                                            taskIDMap);
            
            // Releases the root wrapper once the whole subtree has been copied.
            rootTask.Dispose();
            return true;
        }
                
        /// <summary>
        /// Depth-first copy. Each MPXJ child becomes a subtask of the Torbevex task mapped from
        /// its parent. This keeps the same sibling order as the source list.
        /// </summary>
        private bool GetMpHierarchyTaskToTorbevex(net.sf.mpxj.Task parentTask,
                                    int torbevexParentTaskId,
                                    Baseline curPlan,
                                    Dictionary<int, int> taskIDMap)
        {
            // A task with no child list is a leaf and ends this branch successfully.
            java.util.List vAllTask = parentTask.getChildTasks();
            if (vAllTask == null)
            {
                return true;
            }
            for (int i = 0; i < vAllTask.size(); i++)
            {
                net.sf.mpxj.Task mpTask = (net.sf.mpxj.Task)vAllTask.get(i);
                using (Task torbevexTask = new Task())
                {
                    //在torbevex的工程文档中加任务，并映射到任务的ID
                    bool bSuccess = curPlan.AddTask(torbevexParentTaskId, torbevexTask);
                    if (bSuccess == false)
                    {
                        return false;
                    }

                    //复制项目信息
                    bSuccess = CopyMpTaskToAdeptTask(mpTask, torbevexTask);
                    try
                    {
                        // As in the resource step, a repeated unique ID keeps the first mapping.
                        // The later task is still added and copied, but lookups for that ID
                        // resolve to the first task.
                        taskIDMap.Add(mpTask.getUniqueID().intValue(), torbevexTask.GetID());
                    }
                    catch (System.ArgumentException)
                    { }

                    //取得孩子
                    bSuccess = GetMpHierarchyTaskToTorbevex(mpTask,
                        torbevexTask.GetID(),
                        curPlan,
                        taskIDMap);
                    if (bSuccess == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Copies the name, notes, dates, milestone flag, percent complete and priority. Always
        /// returns true.
        /// </summary>
        private bool CopyMpTaskToAdeptTask(net.sf.mpxj.Task sourTask,
                                                Task destTask)
        {
            //名称
            destTask.Name = sourTask.getName();
            //备注
            destTask.Note = sourTask.getNotes();                        
            //开始日期
            DateTime destDate;
            java.util.Date sourDate;
            destDate = new DateTime();
            sourDate = sourTask.getStart();
            // Mode 0 converts Java to .NET. destDate is overwritten, so its initial value does not
            // matter.
            bool bSuccess = ConvertDateTyep(ref sourDate, ref destDate, 0);
            destTask.StartDate = destDate;

            //结束日期
            if (sourTask.getMilestone() == false)
            {
                destDate = new DateTime();
                sourDate = sourTask.getFinish();
                bSuccess = ConvertDateTyep(ref sourDate, ref destDate, 0);
                destTask.FinishDate = destDate;
            }

            //里程碑
            destTask.SetMilestone(sourTask.getMilestone());
            //完成的百分比
            destTask.PercentComplete = sourTask.getPercentageComplete().doubleValue();
            //优先级
            destTask.PriorityNumber = sourTask.getPriority().getValue();

            return true;
        }

        /// <summary>
        /// Recreates predecessor links between mapped tasks. For every task in MPXJ's flat task
        /// list, each predecessor relation becomes one LinkTask call with a converted type and lag.
        /// Always returns true: skipped tasks and relations do not count as a failure.
        /// </summary>
        private bool GetMpRelationToTorbevex(ProjectFile projectFile,
                                    Baseline curPlan,
                                    Dictionary<int, int> taskIDMap)
        {
            java.util.List vTaskList = projectFile.getAllTasks();
            if (vTaskList == null)
            {
                return true;
            }
            for (int i = 0; i < vTaskList.size(); i++)
            {
                //获得mpjx工程中的控制孩子的前导
                net.sf.mpxj.Task mpTask = (net.sf.mpxj.Task)vTaskList.get(i);
                // This is the MPXJ ID of the task that owns the predecessor list. A task outside
                // the copied hierarchy is not in taskIDMap, and its relations are left out.
                int iMpSuccessorTaskId = mpTask.getUniqueID().intValue();
                bool bSuccess = taskIDMap.ContainsKey(iMpSuccessorTaskId);
                if (bSuccess == false)
                {
                    continue;
                }
                java.util.List pridecessors = mpTask.getPredecessors();

                if (pridecessors != null)
                {
                    for (int j = 0; j < pridecessors.size(); j++)
                    {
                        //将这些关系依次传递给Torbevex
                        net.sf.mpxj.Relation pridecessor = (net.sf.mpxj.Relation)pridecessors.get(j);
                        // The relation's target task is the other end of the link. A relation to
                        // a task that was not mapped is left out.
                        int iMpPridecessorTaskId = pridecessor.getTargetTask().getUniqueID().intValue();
                        bSuccess = taskIDMap.ContainsKey(iMpPridecessorTaskId);
                        if (bSuccess == false)
                        {
                            continue;
                        }

                        int iDestTorbevexSuccessorTaskId = taskIDMap[iMpSuccessorTaskId];
                        Task taskSucc = new Task();
                        bSuccess = curPlan.GetTask(iDestTorbevexSuccessorTaskId, taskSucc);

                        int iDestTorbevexPridecessorTaskId = taskIDMap[iMpPridecessorTaskId];
                        Task taskPred = new Task();
                        bSuccess = curPlan.GetTask(iDestTorbevexPridecessorTaskId, taskPred);

                        Duration duration = pridecessor.getLag();
                        // Hours and minutes give their seconds; the longer units are scaled by one
                        // workday's seconds, 5 workdays to a week and 20 to a month. For example, a
                        // lag of 2 days with 28800 s per workday gives 57600 s, and one of 2 hours
                        // 7200 s. The result is truncated to int when linking.
                        long seconds = GetMpWorkDaySeconds(projectFile);
                        // This default covers days and any unit not listed below, counting the
                        // amount in workdays. The cases that follow either replace it or scale it.
                        double lag = (double)seconds * duration.getDuration();
                        switch (duration.getUnits().ToString().ToLower())
                        {
                            case "h":
                                lag = duration.getDuration() * 60L * 60L;
                                break;
                            case "m":
                                lag = duration.getDuration() * 60L;
                                break;
                            case "w":
                                lag = lag * 5;
                                break;
                            case "mo":
                                lag = lag * 20;
                                break;
                        }
                        // The MPXJ relation's numeric code goes through the mode-0 table. An
                        // unknown code reaches LinkTask as -1.
                        int iType = ConvertRelationType(pridecessor.getType().getValue(), 0);

                        // The relationship wrapper only receives LinkTask's output and is disposed
                        // right after the call.
                        using (TaskRelationship taskRelationShip = new TaskRelationship())
                        {
                            // The first ID passed is the Torbevex task mapped from the
                            // relation's target. The second is the task that lists the relation
                            // among its predecessors.
                            bSuccess = curPlan.LinkTask(iDestTorbevexPridecessorTaskId,
                                                iDestTorbevexSuccessorTaskId,
                                                iType,
                                                (int)lag,
                                                taskRelationShip);
                        }
                        // The task wrappers filled by GetTask are disposed at the end of each
                        // relation.
                        taskSucc.Dispose();
                        taskPred.Dispose();
                    }
                }
            }
            
            return true;
        }
        
        /// <summary>
        /// Allocates each MPXJ assignment's resource to its task by mapped ID, passing the
        /// assignment units unchanged. Always returns true.
        /// </summary>
        private bool GetMpAssignmentsToTorbevex(ProjectFile projectFile,
                                  Baseline curPlan,
                                  Dictionary<int, int> taskIDMap,
                                  Dictionary<int, int> resourceIDMap)
        {
            java.util.List vAssign = projectFile.getAllResourceAssignments();
            if (vAssign == null)
            {
                return true;
            }
            for (int i = 0; i < vAssign.size(); i++)
            {
                //获得mpjx工程中的资源分配任务
                net.sf.mpxj.ResourceAssignment mpAssign = (net.sf.mpxj.ResourceAssignment)vAssign.get(i);
                // Both the task and the resource must have been mapped. Assignments on tasks
                // outside the copied hierarchy, or to unnamed resources, are left out.
                int iMpTaskId = mpAssign.getTask().getUniqueID().intValue();
                bool bSuccess;
                if (taskIDMap.ContainsKey(iMpTaskId) == false)
                {
                    continue;
                }
                Task taskAssign = new Task();
                bSuccess = curPlan.GetTask(taskIDMap[iMpTaskId], taskAssign);

                int iMpResourceId = mpAssign.getResource().getUniqueID().intValue();
                if (resourceIDMap.ContainsKey(iMpResourceId) == false)
                {
                    continue;
                }
                using (Resource resourceAssign = new Resource())
                {
                    bSuccess = curPlan.GetResource(resourceIDMap[iMpResourceId], resourceAssign);

                    // MPXJ units are a percentage, with 100 meaning full time. The reverse
                    // direction divides Torbevex Units by 100, so both sides use the same scale.
                    double units = mpAssign.getUnits().doubleValue();
                    // The allocation uses the two mapped IDs; the task and resource wrappers
                    // fetched above are not passed in.
                    bSuccess = curPlan.QuickAllocateResource(taskIDMap[iMpTaskId],
                                                            resourceIDMap[iMpResourceId],
                                                            units);
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the project's default calendar into the plan's base calendar. Each exception
        /// range becomes per-day working or non-working marks, and the hours of the first day with
        /// hours become the only work sections. Returns false only when the base calendar cannot be
        /// read.
        /// </summary>
        private bool GetMpCalendarsToTorbevex(ProjectFile projectFile,
                                      Baseline curPlan)
        {
            net.sf.mpxj.ProjectCalendar mpProjectCalendar = projectFile.getCalendar();

            using (Torbevex.DLL.Calendar calendar = new Torbevex.DLL.Calendar())
            {
                bool bSuccess = curPlan.GetBaseCalendar(calendar);
                if (bSuccess == false)
                {
                    return false;
                }

                //mpjx的calendarException分两种情况
                //一种是不在工作日范围内的作为工作日，另一种在工作日
                //范围内的作为异常
                java.util.List exceptions = mpProjectCalendar.getCalendarExceptions();
                // Each exception is handled on its own; one whose dates fail to convert is skipped
                // without ending the loop.
                for (int i = 0; i < exceptions.size(); i++)
                {
                    net.sf.mpxj.ProjectCalendarException e = (net.sf.mpxj.ProjectCalendarException)exceptions.get(i);
                    java.util.Date fromDate = e.getFromDate();
                    java.util.Date toDate = e.getToDate();
                    DateTime fromDate1 = new DateTime();
                    bSuccess = ConvertDateTyep(ref fromDate, ref fromDate1, 0);
                    if (bSuccess)
                    {
                        DateTime toDate1 = new DateTime();
                        bSuccess = ConvertDateTyep(ref toDate, ref toDate1, 0);
                        if (bSuccess)
                        {
                            bool isWorking = e.getWorking();

                            // Every day from the start instant up to, but not including, the end
                            // instant is marked working or non-working. An exception from 00:00 to
                            // 23:59 of one day marks that single day. An exception whose end is
                            // not after its start marks nothing. A day that can't be marked is
                            // skipped, as a date that can't be converted is in the other direction.
                            while (fromDate1 < toDate1)
                            {
                                // fromDate1 keeps its time of day as it moves forward a day at a
                                // time. An exception from 2:00 on one day to 1:00 three days later
                                // marks three days, because the fourth step, at 2:00, is no longer
                                // before the end.
                                bSuccess = calendar.SISpecifyDay(fromDate1, isWorking);
                                fromDate1 = fromDate1.AddDays(1);
                            }
                        }
                    }
                }

                //mpjx文件中默认工作日不能设置为一天24小时
                //为了和客户沟通sv1的时候保持工作日开始结束时间
                //的一致性，所以选某一天的工作时间为工作日时间单位
                net.sf.mpxj.ProjectCalendarHours[] hours = mpProjectCalendar.getHours();

                //删除原有的时间段
                calendar.SIRemoveAllWorkSection();
                // Only the first weekday that has hours supplies the work sections. Torbevex
                // receives a single standard workday.
                for (int i = 0; i < hours.GetLength(0); i++)
                {
                    net.sf.mpxj.ProjectCalendarHours h = hours[i];
                    if (h != null)
                    {
                        for (int j = 0; j < h.getRangeCount(); j++)
                        {
                            net.sf.mpxj.DateRange dr = h.getRange(j);
                            java.util.Date dt1 = dr.getStart();
                            java.util.Date dt2 = dr.getEnd();
                            DateTime datetime1, datetime2;
                            datetime1 = new DateTime();
                            datetime2 = new DateTime();
                            // Both range ends go through the same mode-0 conversion as task dates,
                            // and the resulting DateTimes, date part included, are passed to
                            // SIAddWorkSection.
                            ConvertDateTyep(ref dt1, ref datetime1, 0);
                            ConvertDateTyep(ref dt2, ref datetime2, 0);

                            bSuccess = calendar.SIAddWorkSection(datetime1, datetime2);
                        }
                        // Stops after the first non-null entry, the same entry GetMpWorkDaySeconds
                        // measures for the workday length.
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For each named resource that has its own MPXJ calendar, copies that calendar's
        /// exceptions into the Torbevex resource's work-time settings; only the exceptions are
        /// copied. Always returns true.
        /// </summary>
        private bool GetMpResourceCalendarsToTorbevex(ProjectFile projectFile,
                                      Baseline curPlan,
                                      Dictionary<int, int> resourceIDMap)
        {
            //获得mpjx工程中的资源
            java.util.List vAllResource = projectFile.getAllResources();
            if (vAllResource != null)
            {
                for (int i = 0; i < vAllResource.size(); i++)
                {
                    net.sf.mpxj.Resource mpResource = (net.sf.mpxj.Resource)vAllResource.get(i);
                    if (mpResource.getName() != null)
                    {
                        //获得资源的日历特殊日期信息设置
                        int iMpResourceId = mpResource.getUniqueID().intValue();
                        // Every named resource passed through the resource step, and a repeated
                        // unique ID resolves to the first resource's entry. So whenever that step
                        // succeeded, this indexer finds a key.
                        int iResouceId = resourceIDMap[iMpResourceId];
                        net.sf.mpxj.ProjectCalendar mpResourceCalendar = mpResource.getResourceCalendar();
                        if (mpResourceCalendar != null)
                        {
                            //创建Torbevex中资源的日历信息
                            Resource resource = new Resource();
                            bool bSuccess = curPlan.GetResource(iResouceId, resource);
                            //创建资源工作日信息属性
                            Calendar calendarResource = new Calendar();
                            // Fills calendarResource with the resource's work-time settings, and
                            // the day marks below are made on that object.
                            resource.InstanceWorktimeSettings(calendarResource);

                            //设置资源的例外工作日
                            java.util.List exceptions = mpResourceCalendar.getCalendarExceptions();
                            for (int j = 0; j < exceptions.size(); j++)
                            {
                                net.sf.mpxj.ProjectCalendarException e = (net.sf.mpxj.ProjectCalendarException)exceptions.get(j);
                                java.util.Date fromDate = e.getFromDate();
                                java.util.Date toDate = e.getToDate();
                                DateTime fromDate1 = new DateTime();
                                bSuccess = ConvertDateTyep(ref fromDate, ref fromDate1, 0);
                                if (bSuccess)
                                {
                                    DateTime toDate1 = new DateTime();
                                    bSuccess = ConvertDateTyep(ref toDate, ref toDate1, 0);
                                    if (bSuccess)
                                    {
                                        bool isWorking = e.getWorking();

                                        // The range is treated the same way as for the base
                                        // calendar: each day from the start up to, but not
                                        // including, the end instant, skipping a day that can't
                                        // be marked.
                                        while (fromDate1 < toDate1)
                                        {
                                            bSuccess = calendarResource.SISpecifyDay(fromDate1, isWorking);
                                            fromDate1 = fromDate1.AddDays(1);
                                        }
                                    }
                                }
                            }

                            // The calendar wrapper is released before the resource wrapper it was
                            // obtained from.
                            calendarResource.Dispose();
                            resource.Dispose();
                        }
                    }
                }
            }

            return true;
        }    

        #region //Torbevex工程文档到mpjx工程
        /// <summary>
        /// Runs the Torbevex-to-MPXJ direction. It checks extensions, opens the .lzc document and
        /// builds a new MPXJ ProjectFile step by step, then writes it with an MPXJ writer only
        /// after every step succeeds.
        /// </summary>
        private bool ReadTorbevexFileToMpFile(string inputFile,
                                                       string outputFile)
        {
            string extension;
            bool bSuccess;
            #region //参数检测
            // Same length rule as the other direction: a name of fewer than four characters
            // throws.
            if (inputFile.Length < 4
                || outputFile.Length < 4)
            {
                throw new Exception("This inputfile or outputfile name is invalid.");
            }

            //判断输入文件类型
            int iDotIndex = inputFile.LastIndexOf('.');
            int ilength = inputFile.Length;
            extension = (iDotIndex < 0) ? "" : inputFile.Substring(iDotIndex, ilength - iDotIndex);
            extension = extension.ToLower();
            switch (extension)
            {
                case ".lzc":
                    break;
                default:
                    return false;
            }

            //判断输出文件类型
            iDotIndex = outputFile.LastIndexOf('.');
            ilength = outputFile.Length;
            extension = (iDotIndex < 0) ? "" : outputFile.Substring(iDotIndex, ilength - iDotIndex);
            extension = extension.ToLower();
            // Only these outputs are accepted. A .mpp name returns false here, although .mpp is a
            // valid input in the other direction.
            switch (extension)
            {
                case ".xml":
                case ".mpx":
                case ".mspdi":
                    break;
                default:
                    return false;
            }
            #endregion

            Document doc = new Document();
            // An input document that does not open returns false before anything is built or
            // written.
            bSuccess = doc.OpenFile(inputFile);
            if (bSuccess == false)
            {
                return false;
            }
            Baseline curPlan = new Baseline();
            bSuccess = doc.GetCurrentPlan(curPlan);

            //创建mpxj的工程
            net.sf.mpxj.ProjectFile projectFile = new net.sf.mpxj.ProjectFile();

            //创建资源、任务ID映射表，用于建立任务分配关系
            Dictionary<int, int> taskIDMap = new Dictionary<int, int>();
            Dictionary<int, int> resourceIDMap = new Dictionary<int, int>();

            //将Torbevex的全部资源读取到mpxj的工程文件
            bSuccess = GetTorbevexResourcesToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            }

            //将Torbevex的日历信息读取到mpxj的工程文件
            bSuccess = GetTorbevexCalendarsToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            }

            //将Torbevex的资源的日历信息读取到mpxj的工程文件
            bSuccess = GetTorbevexResourceCalendarsToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            }

            //将Torbevex的WBS读取到mpxj的工程文件
            bSuccess = GetTorbevexHierarchyTaskToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            }

            //将Torbevex的WBS各个阶段的前导关系读取到mpxj的工程文件
            bSuccess = GetTorbevexRelationToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            } 
            
            //将Torbevex的WBS各个阶段的资源分配读取到mpxj的工程文件
            bSuccess = GetTorbevexAssignmentsToMp(curPlan, projectFile);
            if (bSuccess == false)
            {
                return false;
            }

            //使用合适的mpxj读写器写入输出文件
            //截至到6.0版本，所有mpxj支持的写工程文件类型为：
            //MPXWriter，MSProjectWriter，MSPDIWriter
            // The writer is chosen from the output extension by MPXJ's ProjectWriterUtility.
            net.sf.mpxj.writer.ProjectWriter writer = net.sf.mpxj.writer.ProjectWriterUtility.getProjectWriter(
                outputFile);
            // Writer exceptions are not caught; on normal completion the method returns true.
            writer.write(projectFile, outputFile);

            return true;
        }
        /// <summary>
        /// Adds one MPXJ resource per Torbevex resource in collection order. Returns false if the
        /// collection cannot be read, or if any item cannot be fetched or copied.
        /// </summary>
        private bool GetTorbevexResourcesToMp(Baseline curPlan,
                                                  net.sf.mpxj.ProjectFile projectFile)
        {
            using (TypedAdeptElementCollection<Resource> vResource = new TypedAdeptElementCollection<Resource>())
            {
                bool bSuccess = curPlan.GetResources(vResource);
                if (bSuccess == false)
                {
                    curPlan.GetErrorContext();
                    return false;
                }
                for (int i = 0; i < vResource.GetCount(); i++)
                {
                    //从Torbevex的文件中得到资源
                    Resource resource = new Resource();
                    bool bsuccess = vResource.GetItem(i, resource);
                    if (bsuccess == false)
                    {
                        return false;
                    }

                    //将Torbevex的资源内容转变成mpjx的资源内容
                    net.sf.mpxj.Resource mpResource = projectFile.addResource();
                    bsuccess = this.CopyTorbevexResourceToMpResource(resource,
                                                            mpResource);
                    if (bsuccess == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Sets the unique ID, name and costs. The unique ID is the Torbevex ID plus one, so
        /// Torbevex resource 0 becomes MPXJ resource 1, and the assignment and resource calendar
        /// steps apply the same offset. Max units is always 100.0, whatever the source holds.
        /// </summary>
        private bool CopyTorbevexResourceToMpResource(Resource sourResource,
                                            net.sf.mpxj.Resource destResource)
        {
            //编号
            java.lang.Integer uniqueID = new java.lang.Integer(sourResource.GetID() + 1);
            destResource.setUniqueID(uniqueID);

            //额外费用
            java.lang.Double overTimeCost = new java.lang.Double(sourResource.OvertimeCost);
            destResource.setOvertimeCost(overTimeCost);
            //工时费
            java.lang.Double cost = new java.lang.Double(sourResource.Cost);
            destResource.setCost(cost);
            //名称
            destResource.setName(sourResource.Name);
            //最大分配百分比
            java.lang.Double maxUnit = new java.lang.Double(100.0);
            destResource.setMaxUnits(maxUnit);
            //每次使用费
            java.lang.Double applicateCost = new java.lang.Double(sourResource.CostPerUse);
            destResource.setCostPerUse(applicateCost);

            return true;
        }

        /// <summary>
        /// Copies the Torbevex task tree into MPXJ. The root becomes a task at outline level 0, and
        /// its descendants follow in depth-first pre-order with outline level equal to their depth,
        /// so each task comes after its parent. Always returns true.
        /// </summary>
        private bool GetTorbevexHierarchyTaskToMp(Baseline curPlan,
                                    net.sf.mpxj.ProjectFile projectFile)
        {
            Task torbevexRootTask = new Task();
            curPlan.GetRootTask(torbevexRootTask);
            net.sf.mpxj.Task mpRootTask = projectFile.addTask();

            CopyAdeptTaskTaskToMp(curPlan, torbevexRootTask, mpRootTask, 0);

            GetTorbevexHierarchyTaskToMp(curPlan,
                                                    torbevexRootTask,
                                                    1,
                                                    projectFile);
            
            torbevexRootTask.Dispose();
            return true;
        }

        /// <summary>
        /// Adds each subtask, then its own subtasks one level deeper, before moving on to the next
        /// sibling. A subtask list or element that cannot be read returns false up the recursion.
        /// </summary>
        private bool GetTorbevexHierarchyTaskToMp(Baseline curPlan,
                                    Task parentAdeptTask,
                                    int outlineLevel,
                                    net.sf.mpxj.ProjectFile projectFile)
        {
            using (TypedAdeptElementCollection<Task> vTorbevexSubTask = new TypedAdeptElementCollection<Task>())
            {
                bool bSuccess = parentAdeptTask.GetSubTask(vTorbevexSubTask);
                if (bSuccess == false)
                {
                    return false;
                }

                for (int i = 0; i < vTorbevexSubTask.GetCount(); i++)
                {
                    using (Task torbevexTask = new Task())
                    {
                        bSuccess = vTorbevexSubTask.GetElement(i, torbevexTask);
                        if (bSuccess == false)
                        {
                            return false;
                        }

                        net.sf.mpxj.Task mpTask = projectFile.addTask();
                        //复制任务信息
                        bSuccess = CopyAdeptTaskTaskToMp(curPlan, torbevexTask, mpTask, outlineLevel);

                        //取得孩子
                        bSuccess = GetTorbevexHierarchyTaskToMp(curPlan,
                                                        torbevexTask,
                                                        outlineLevel + 1,
                                                        projectFile);
                        if (bSuccess == false)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        private bool CopyAdeptTaskTaskToMp(Baseline curPlan, 
                                           Task sourTask,
                                            net.sf.mpxj.Task destTask, 
                                            int outlineLevel)
        {
            //编号
            java.lang.Integer taskId = new java.lang.Integer(sourTask.GetID());
            // Unlike resources, tasks keep the Torbevex ID unchanged as their unique ID, and the
            // relation and assignment steps look tasks up by that same number.
            destTask.setUniqueID(taskId);
            //名称
            destTask.setName(sourTask.Name);
            //是否是里程碑
            destTask.setMilestone(sourTask.IsMilestone());
            //备注
            destTask.setNotes(sourTask.Note);
            //完成百分比
            java.lang.Double percentageComplete = new java.lang.Double(sourTask.PercentComplete);
            destTask.setPercentageComplete(percentageComplete);
            //工期
            int secondsAday = (int)GetAdeptWorkDaySeconds(curPlan);
            // Torbevex durations are in seconds and are converted to workdays. For example,
            // 57600 s with an 8-hour workday of 28800 s gives 2.0 days.
            double days = (double)sourTask.Duration / (double)secondsAday;
            TimeUnit timeUnit = TimeUnit.DAYS;
            //Torbevex默认单位为秒数
 
            Duration duration = Duration.getInstance(days,
                timeUnit);
            destTask.setDuration(duration);

            //开始日期
            java.util.Date begDate = new java.util.Date();
            DateTime dt1 = sourTask.StartDate;
            // Mode 1 converts from .NET to Java: begDate is replaced by the converted start, and
            // the finish below is handled the same way.
            ConvertDateTyep(ref begDate, ref dt1, 1);
            destTask.setStart(begDate);


            //结束日期
            java.util.Date endDate = new java.util.Date();
            DateTime dt2 = sourTask.GetFinishDate();
            ConvertDateTyep(ref endDate, ref dt2, 1);
            destTask.setFinish(endDate);

            //实际开始日期
            //这里实际开始日期设置为与计划开始日期一样
            if (sourTask.PercentComplete > 0.01)
            {
                destTask.setActualStart(begDate);
            }
            //实际结束日期
            //这里实际结束日期设置为与计划结束日期一样
            if (sourTask.PercentComplete > 99.99)
            {
                destTask.setActualFinish(endDate);
            }
            //约束日期
            //这里约束日期设置为与计划开始日期一样
            destTask.setConstraintDate(begDate);
            //约束方法
            //这里约束方法设置为ConstraintType.START_NO_EARLIER_THAN，任务
            //不早于约束日期开始
            ConstraintType constraintType = ConstraintType.START_NO_EARLIER_THAN;
            destTask.setConstraintType(constraintType);
            //标识层次
            java.lang.Integer hierachy = new java.lang.Integer(outlineLevel);
            destTask.setOutlineLevel(hierachy);
            //优先级
            Priority priority = Priority.getInstance(sourTask.PriorityNumber);
            destTask.setPriority(priority);

            return true;
        }
        
        /// <summary>
        /// Turns each Torbevex task relationship into a predecessor on the MPXJ successor task.
        /// Returns false when the list or an element cannot be read, when either end has no MPXJ
        /// task, or when addPredecessor returns null.
        /// </summary>
        private bool GetTorbevexRelationToMp(Baseline curPlan,
                                net.sf.mpxj.ProjectFile projectFile)
        {
            using (TypedAdeptElementCollection<TaskRelationship> vRelationship = 
                new TypedAdeptElementCollection<TaskRelationship>())
            {
                bool bSuccess = curPlan.GetAllTaskRelationship(vRelationship);
                if (bSuccess == false)
                {
                    return false;
                }
                
                for (int i = 0; i < vRelationship.GetCount(); i++)
                {
                    //创建在Torbevex的工程前导关系
                    using (TaskRelationship taskRelationShip = new TaskRelationship())
                    {
                        bSuccess = vRelationship.GetElement(i, taskRelationShip);
                        if (bSuccess == false)
                        {
                            return false;
                        }

                        //创建到mpjx工程后继任务的映射
                        int taskSuccID = taskRelationShip.GetSuccessorTaskID();
                        Task taskSucc = new Task();
                        bSuccess = curPlan.GetTask(taskSuccID, taskSucc);
                        java.lang.Integer mpTaskSuccID = new java.lang.Integer(taskSuccID);
                        // This relies on task unique IDs equal to the Torbevex IDs set in
                        // CopyAdeptTaskTaskToMp. If either end is missing, the whole conversion
                        // fails.
                        net.sf.mpxj.Task mpSucctask = projectFile.getTaskByUniqueID(mpTaskSuccID);
                        if (mpSucctask == null)
                        {
                            return false;
                        }
                        
                        //创建到mpjx工程前导任务的映射
                        int taskPredID = taskRelationShip.GetPredecessorTaskID();
                        Task taskPred = new Task();
                        bSuccess = curPlan.GetTask(taskPredID, taskPred);
                        java.lang.Integer mpTaskPredID = new java.lang.Integer(taskPredID);
                        net.sf.mpxj.Task mpPredTask = projectFile.getTaskByUniqueID(mpTaskPredID);
                        if (mpPredTask == null)
                        {
                            return false;
                        }

                        //转换类型
                        int taskRelationType = ConvertRelationType(
                            taskRelationShip.GetRelationshipType(), 1);
                        // The mode-1 table maps the Torbevex code back, and
                        // RelationType.getInstance builds the MPXJ type from that number.
                        RelationType type = RelationType.getInstance(taskRelationType);

                        //转换滞后时间
                        long seconds = GetAdeptWorkDaySeconds(curPlan);
                        // Lag seconds become workdays: 57600 s with a 28800 s workday gives 2.0
                        // days. The workday length is read again for each relationship.
                        double durationdays =(double)(taskRelationShip.GetLagSeconds())/
                            (double)seconds;
                        TimeUnit timeUnit = TimeUnit.DAYS;
                        Duration duration = Duration.getInstance(durationdays, timeUnit);

                        // The relation is added on the successor's side, naming the predecessor
                        // task, the converted type and the lag in days.
                        net.sf.mpxj.Relation taskrelation = mpSucctask.addPredecessor(
                            mpPredTask, type, duration);
                        if (taskrelation == null)
                        {
                            return false;
                        }
                    }
                }
            }
            
            return true;
        }
  
        /// <summary>
        /// Adds one MPXJ assignment per Torbevex assignment, on the task with the same unique ID
        /// and for the resource whose ID is one higher. Returns false when the list or an element
        /// cannot be read, or when the task is missing.
        /// </summary>
        private bool GetTorbevexAssignmentsToMp(Baseline curPlan,
                                net.sf.mpxj.ProjectFile projectFile)
        {
            using (TypedAdeptElementCollection<ResourceAssigment> vTaskAssign = 
                new TypedAdeptElementCollection<ResourceAssigment>())
            {
                bool bSuccess = curPlan.GetAllResourceAssignments(vTaskAssign);
                if (bSuccess == false)
                {
                    return false;
                }
                
                for (int i = 0; i < vTaskAssign.GetCount(); i++)
                {
                    //从Torbevex的工程中获得分配关系类
                    using (ResourceAssigment taskAssign = new ResourceAssigment())
                    {
                        bSuccess = vTaskAssign.GetElement(i, taskAssign);
                        if (bSuccess == false)
                        {
                            return false;
                        }

                        //创建到mpjxWBS的资源的映射
                        int taskID = taskAssign.GetTaskID();
                        Task torbevexTask = new Task();
                        bSuccess = curPlan.GetTask(taskID, torbevexTask);
                        java.lang.Integer mpTaskID = new java.lang.Integer(taskID);
                        net.sf.mpxj.Task mptask = projectFile.getTaskByUniqueID(mpTaskID);
                        if (mptask == null)
                        {
                            return false;
                        }
                      
                        // The assignment is created on the task before its resource and figures
                        // are set.
                        net.sf.mpxj.ResourceAssignment mpResourceAssign = mptask.addResourceAssignment();

                        //创建到mpjx工程资源的映射
                        Resource resource = new Resource();
                        curPlan.GetResource(taskAssign.ResourceID, resource);
                        // This is the same +1 offset used when the resources were created. For
                        // example, Torbevex resource 3 is MPXJ resource 4.
                        int taskResourceId = taskAssign.ResourceID + 1;
                        java.lang.Integer mpTaskResourceID = new java.lang.Integer(taskResourceId);
                        net.sf.mpxj.Resource mpResource = projectFile.getResourceByUniqueID(
                            mpTaskResourceID);
                        mpResourceAssign.setResourceUniqueID(mpTaskResourceID);
                        //添加资源分配百分比
                        java.lang.Double units = new java.lang.Double(taskAssign.Units);
                        mpResourceAssign.setUnits(units);
                        //添加资源分配任务的开始和结束日期
                        mpResourceAssign.setStart(mptask.getStart());
                        mpResourceAssign.setFinish(mptask.getFinish());
                        //添加资源分配完成工作工期
                        Duration duration = mptask.getDuration();
                        // Remaining work is the task duration scaled by units as a percentage, in
                        // the duration's own unit: a 4-day task at 50 units gives 2 days.
                        double unit = duration.getDuration() * taskAssign.Units / 100.0;
                        Duration remainingWork = Duration.getInstance(unit, duration.getUnits());
                        mpResourceAssign.setRemainingWork(remainingWork);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the MPXJ default base calendar from the Torbevex base calendar. Each specified
        /// day becomes a one-day exception, and the Torbevex work sections replace the hours of
        /// every day that has ranges. Returns false when the base calendar, its specified days or
        /// its work sections cannot be read.
        /// </summary>
        private bool GetTorbevexCalendarsToMp(Baseline curPlan,
                                      net.sf.mpxj.ProjectFile projectFile)
        {
            using (Torbevex.DLL.Calendar torbevexCalendar = new Torbevex.DLL.Calendar())
            {
                bool bSuccess = curPlan.GetBaseCalendar(torbevexCalendar);
                if (bSuccess == false)
                {
                    return false;
                }

                net.sf.mpxj.ProjectCalendar mpxjCalendar = projectFile.addDefaultBaseCalendar();
                java.lang.Integer baseCalendarID = new java.lang.Integer(1);
                mpxjCalendar.setUniqueID(baseCalendarID);

                TypedAdeptElementCollection<CalendarSpecifiedWorkingDay> specifydays =
                    new TypedAdeptElementCollection<CalendarSpecifiedWorkingDay>();
                // The try/finally disposes the collection on every path, including the early
                // returns inside.
                try
                {
                    bSuccess = torbevexCalendar.GetSpecifiedDays(specifydays);
                    if (bSuccess == false)
                    {
                        return false;
                    }

                    for (int i = 0; i < specifydays.GetCount(); i++)
                    {
                        using (CalendarSpecifiedWorkingDay day = new CalendarSpecifiedWorkingDay())
                        {
                            bSuccess = specifydays.GetItem(i, day);
                            if (bSuccess == false)
                            {
                                return false;
                            }

                            DateTime t = day.SpecifiedDate;
                            // Each specified day becomes an exception from 00:00:00 to 23:59:59 of
                            // that date, the shape the other direction reads back as exactly one
                            // day.
                            DateTime begDate = new DateTime(
                                t.Year, t.Month, t.Day, 0, 0, 0);
                            DateTime endDate = new DateTime(
                                t.Year, t.Month, t.Day, 23, 59, 59);

                            java.util.Date fromDate = new java.util.Date();
                            java.util.Date toDate = new java.util.Date();
                            // fromDate and toDate are replaced by the mode-1 conversion, and a
                            // failed conversion skips only this day.
                            bSuccess = ConvertDateTyep(ref fromDate, ref begDate, 1);
                            if (bSuccess == false)
                            {
                                continue;
                            }
                            bSuccess = ConvertDateTyep(ref toDate, ref endDate, 1);
                            if (bSuccess == false)
                            {
                                continue;
                            }
                            bool isWorking = day.IsSpecifiedWorkDay;
                            net.sf.mpxj.ProjectCalendarException cx = mpxjCalendar.addCalendarException();
                            cx.setFromDate(fromDate);
                            cx.setToDate(toDate);
                            cx.setWorking(isWorking);
                        }
                    }
                }
                finally
                {
                    if (specifydays != null)
                    { 
                        specifydays.Dispose();
                    }
                }

                // Disposed in the finally below on every path, including the early returns.
                Torbevex.DLL.CalendarShiftSettings shifts = new CalendarShiftSettings();
                try
                {
                    bSuccess = torbevexCalendar.GetWorkSections(shifts);
                    if (bSuccess == false)
                    {
                        return false;
                    }

                    net.sf.mpxj.ProjectCalendarHours[] hours = mpxjCalendar.getHours();
                    for (int j = 0; j < hours.Length; j++)
                    {
                        net.sf.mpxj.ProjectCalendarHours h = hours[j];
                        // A day with no ranges in the default calendar is treated as non-working.
                        // Its entry is cleared so that the next check leaves it unchanged.
                        if (h.getRangeCount() == 0)
                        {
                            h = null;
                            hours[j] = null;
                        }
                        // For a day that keeps ranges, j + 1 turns the zero-based array index into
                        // MPXJ's one-based Day value.
                        if (h != null)
                        {
                            // A working day gets a new, empty hours entry, so that none of its
                            // default ranges stays beside the work sections.
                            h = mpxjCalendar.addCalendarHours(net.sf.mpxj.Day.getInstance(j + 1));
                            for (int i = 0; i < shifts.Length; i++)
                            {
                                DateTime fromTime = shifts[i].m_tmShiftStart;
                                // Only the time of day of each shift is kept, placed on one fixed
                                // date, so the ranges of every day carry the same date part.
                                DateTime fromTime1 = new DateTime(2010, 1, 1,
                                    fromTime.Hour, fromTime.Minute,
                                    fromTime.Second);
                                DateTime toTime = shifts[i].m_tmShiftEnd;
                                DateTime toTime1 = new DateTime(2010, 1, 1,
                                    toTime.Hour, toTime.Minute,
                                    toTime.Second);

                                java.util.Date fromTime2 = new java.util.Date();
                                java.util.Date toTime2 = new java.util.Date();

                                // A failed conversion here ends the whole step with false, unlike
                                // the specified-day loop, which skips a single day.
                                bSuccess = ConvertDateTyep(ref fromTime2, ref fromTime1, 1);
                                if (bSuccess == false)
                                {
                                    return false;
                                }
                                bSuccess = ConvertDateTyep(ref toTime2, ref toTime1, 1);
                                if (bSuccess == false)
                                {
                                    return false;
                                }

                                net.sf.mpxj.DateRange range = new net.sf.mpxj.DateRange(fromTime2, toTime2);

                                // The new entry holds no ranges, so each shift is appended after
                                // the ones before it.
                                h.addRange(range);
                            }
                        }
                    }
                }
                finally
                {
                    if (shifts != null)
                    { 
                        shifts.Dispose();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gives every Torbevex resource an MPXJ resource calendar based on the project calendar,
        /// with all seven days set to DEFAULT so they follow it. It also copies the resource's
        /// specified days as one-day exceptions. Returns false when a resource's specified days, or
        /// one of them, cannot be read.
        /// </summary>
        private bool GetTorbevexResourceCalendarsToMp(Baseline curPlan,
                                      net.sf.mpxj.ProjectFile projectFile)
        {
            using (TypedAdeptElementCollection<Resource> vTorbevexResource = new TypedAdeptElementCollection<Resource>())
            {
                curPlan.GetResources(vTorbevexResource);

                net.sf.mpxj.ProjectCalendar calendar = projectFile.getCalendar();
                // Calendar IDs continue from the project calendar's ID. If that ID is 1, the first
                // resource calendar gets 2, the next 3, and so on.
                int uniqueId = calendar.getUniqueID().intValue();
                for (int i = 0; i < vTorbevexResource.GetCount(); i++)
                {
                    using (Resource torbevexResource = new Resource())
                    {
                        vTorbevexResource.GetItem(i, torbevexResource);
                        java.lang.Integer mpResourceID = new java.lang.Integer(torbevexResource.GetID() + 1);
                        // Resources were created with ID + 1, so this lookup finds the resource
                        // made from the same Torbevex resource.
                        net.sf.mpxj.Resource mpResource = projectFile.getResourceByUniqueID(mpResourceID);
                        net.sf.mpxj.ProjectCalendar resourceCalendar = mpResource.addResourceCalendar();
                        resourceCalendar.setBaseCalendar(calendar);
                        ++uniqueId;
                        resourceCalendar.setUniqueID(new java.lang.Integer(uniqueId));
                        // Day values 1 through 7 cover the whole week, so no day keeps a setting
                        // of its own.
                        for (int j = 1; j < 8; j++)
                        {
                            net.sf.mpxj.Day day = net.sf.mpxj.Day.getInstance(j);
                            resourceCalendar.setWorkingDay(day, net.sf.mpxj.DayType.DEFAULT);
                        }

                        using (Torbevex.DLL.Calendar c = new Torbevex.DLL.Calendar())
                        {
                            // Loads the resource's work-time settings into c, whose specified days
                            // are read next.
                            torbevexResource.InstanceWorktimeSettings(c);

                            using (TypedAdeptElementCollection<CalendarSpecifiedWorkingDay> specifydays =
                                new TypedAdeptElementCollection<CalendarSpecifiedWorkingDay>())
                            {
                                bool bSuccess = c.GetSpecifiedDays(specifydays);
                                if (bSuccess == false)
                                {
                                    return false;
                                }

                                for (int j = 0; j < specifydays.GetCount(); j++)
                                {
                                    using (CalendarSpecifiedWorkingDay day = new CalendarSpecifiedWorkingDay())
                                    {
                                        bSuccess = specifydays.GetItem(j, day);
                                        if (bSuccess == false)
                                        {
                                            return false;
                                        }

                                        // Same one-day shape as the base calendar: 00:00:00 to
                                        // 23:59:59 of the specified date.
                                        DateTime t = day.SpecifiedDate;
                                        DateTime begDate = new DateTime(t.Year, t.Month, t.Day, 0, 0, 0);
                                        DateTime endDate = new DateTime(t.Year, t.Month, t.Day, 23, 59, 59);

                                        java.util.Date fromDate = new java.util.Date();
                                        java.util.Date toDate = new java.util.Date();
                                        bSuccess = ConvertDateTyep(ref fromDate, ref begDate, 1);
                                        if (bSuccess == false)
                                        {
                                            continue;
                                        }
                                        bSuccess = ConvertDateTyep(ref toDate, ref endDate, 1);
                                        if (bSuccess == false)
                                        {
                                            continue;
                                        }
                                        bool isWorking = day.IsSpecifiedWorkDay;
                                        net.sf.mpxj.ProjectCalendarException cx = resourceCalendar.addCalendarException();
                                        cx.setFromDate(fromDate);
                                        cx.setToDate(toDate);
                                        cx.setWorking(isWorking);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }
        #endregion 
	}
}
