// Stand-in for the Torbevex engine (PPureStdDll.dll), which can't be had here.
//
// It serves only the entry points that the two conversions of ConvertManager reach through the
// binding in src/Torbevex/DLL, and does their work on a small in-memory document: one plan with a
// task tree, resources, links, assignments, a base calendar and resource calendars. The document
// is saved to and opened from a plain text file of this stand-in's own. Critical chain, levelling,
// multi-project, user-defined properties, searches and licence queries are not served.
//
// Every handle returned is a new small object owned by the wrapper that receives it. Releasing a
// handle frees that handle alone; the document lives as long as any handle refers to it.

#include <algorithm>
#include <cmath>
#include <cstdint>
#include <fstream>
#include <locale>
#include <map>
#include <memory>
#include <sstream>
#include <stdexcept>
#include <string>
#include <utility>
#include <vector>

namespace
{
    const long long SECONDS_PER_DAY = 86400;
    // Days from 1899-12-30, the day zero of the OLE Automation date, to 1970-01-01.
    const long long OLE_EPOCH_OFFSET = 25569;
    const char *FILE_HEADER = "PPureStdDll stand-in document 1";

    typedef std::pair<long long, long long> Section;

    struct Cal
    {
        // Work sections as seconds after midnight, in time order.
        std::vector<Section> m_sections;
        // Specified days (days since 1899-12-30) and whether each is a working day.
        std::map<long long, int> m_days;
    };

    struct TaskData
    {
        int m_parent = -1;
        std::string m_name;
        std::string m_note;
        double m_percent = 0.0;
        int m_priority = 500;
        int m_milestone = 0;
        long long m_start = 0;
        long long m_finish = 0;
        std::vector<int> m_children;
    };

    struct ResData
    {
        std::string m_name;
        std::string m_note;
        double m_cost = 0.0;
        double m_overtimeCost = 0.0;
        double m_costPerUse = 0.0;
        int m_hasCalendar = 0;
        Cal m_calendar;
    };

    struct Link
    {
        int m_pred;
        int m_succ;
        int m_type;
        int m_lag;
    };

    struct Assignment
    {
        int m_task;
        int m_res;
        double m_units;
    };

    struct Doc
    {
        std::vector<TaskData> m_tasks;
        std::vector<ResData> m_resources;
        std::vector<Link> m_links;
        std::vector<Assignment> m_assignments;
        Cal m_base;
    };

    enum Kind { K_DOC, K_PLAN, K_TASK, K_RES, K_CAL, K_SPDAY, K_LINK, K_ASS, K_ARRAY, K_SHIFTS };

    struct H
    {
        Kind m_kind;
        std::shared_ptr<Doc> m_doc;
        // Task, resource, link or assignment index; for a calendar -1 is the base calendar,
        // otherwise the resource that owns it.
        int m_id = -1;
        long long m_day = 0;
        int m_working = 0;
        std::vector<H> m_items;
        std::vector<Section> m_shifts;
        std::string m_error;
    };

    H *NewHandle(Kind kind, const std::shared_ptr<Doc> &doc, int id)
    {
        H *h = new H();
        h->m_kind = kind;
        h->m_doc = doc;
        h->m_id = id;
        return h;
    }

    H *As(void *handle, Kind kind)
    {
        H *h = static_cast<H *>(handle);
        return (h != nullptr && h->m_kind == kind) ? h : nullptr;
    }

    TaskData *TaskOf(void *handle)
    {
        H *h = As(handle, K_TASK);
        return h ? &h->m_doc->m_tasks[h->m_id] : nullptr;
    }

    ResData *ResOf(void *handle)
    {
        H *h = As(handle, K_RES);
        return h ? &h->m_doc->m_resources[h->m_id] : nullptr;
    }

    Cal *CalOf(H *h)
    {
        return (h->m_id < 0) ? &h->m_doc->m_base : &h->m_doc->m_resources[h->m_id].m_calendar;
    }

    // The text that a getter returns stays the engine's, in a buffer of the calling thread that
    // the next getter call on that thread replaces; the caller copies it and frees nothing.
    const char *Copy(const std::string &text)
    {
        thread_local std::string buffer;
        buffer = text;
        return buffer.c_str();
    }

    std::string Text(const char *text)
    {
        return text ? std::string(text) : std::string();
    }

    long long FloorDiv(long long a, long long b)
    {
        long long q = a / b;
        return (a % b != 0 && ((a < 0) != (b < 0))) ? q - 1 : q;
    }

    // Days since 1970-01-01 of a date in the proleptic Gregorian calendar.
    long long DaysFromCivil(long long y, long long m, long long d)
    {
        y -= (m <= 2) ? 1 : 0;
        long long era = FloorDiv(y, 400);
        long long yoe = y - era * 400;
        long long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
        long long doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
        return era * 146097 + doe - 719468;
    }

    void CivilFromDays(long long z, int &y, int &m, int &d)
    {
        z += 719468;
        long long era = FloorDiv(z, 146097);
        long long doe = z - era * 146097;
        long long yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
        long long doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
        long long mp = (5 * doy + 2) / 153;
        d = static_cast<int>(doy - (153 * mp + 2) / 5 + 1);
        m = static_cast<int>(mp < 10 ? mp + 3 : mp - 9);
        y = static_cast<int>(yoe + era * 400 + (m <= 2 ? 1 : 0));
    }

    // An OLE date counts days from 1899-12-30; before that day the whole part counts back while
    // the fraction still counts forward through the day.
    long long SecondsFromOle(double date)
    {
        if (date >= 0)
        {
            return std::llround(date * SECONDS_PER_DAY);
        }
        double day = std::trunc(date);
        return static_cast<long long>(day) * SECONDS_PER_DAY + std::llround((day - date) * SECONDS_PER_DAY);
    }

    double OleFromSeconds(long long seconds)
    {
        long long day = FloorDiv(seconds, SECONDS_PER_DAY);
        double fraction = static_cast<double>(seconds - day * SECONDS_PER_DAY) / SECONDS_PER_DAY;
        return (day >= 0) ? day + fraction : day - fraction;
    }

    long long DayOf(long long seconds)
    {
        return FloorDiv(seconds, SECONDS_PER_DAY);
    }

    bool IsWorkingDay(const Cal &own, long long day)
    {
        std::map<long long, int>::const_iterator mark = own.m_days.find(day);
        if (mark != own.m_days.end())
        {
            return mark->second != 0;
        }
        // Day 0 was a Saturday; 0 is Sunday here.
        long long weekDay = ((day + 6) % 7 + 7) % 7;
        return weekDay >= 1 && weekDay <= 5;
    }

    long long WorkSeconds(const Doc &doc, const TaskData &task)
    {
        if (task.m_milestone || task.m_finish <= task.m_start)
        {
            return 0;
        }
        long long total = 0;
        for (long long day = DayOf(task.m_start); day <= DayOf(task.m_finish); day++)
        {
            if (!IsWorkingDay(doc.m_base, day))
            {
                continue;
            }
            for (const Section &section : doc.m_base.m_sections)
            {
                long long from = std::max(task.m_start, day * SECONDS_PER_DAY + section.first);
                long long to = std::min(task.m_finish, day * SECONDS_PER_DAY + section.second);
                if (to > from)
                {
                    total += to - from;
                }
            }
        }
        return total;
    }

    H *NewArray(const std::shared_ptr<Doc> &doc)
    {
        return NewHandle(K_ARRAY, doc, -1);
    }

    void AddItem(H *array, Kind kind, int id)
    {
        H item;
        item.m_kind = kind;
        item.m_doc = array->m_doc;
        item.m_id = id;
        array->m_items.push_back(item);
    }

    // An array of the first count items of a kind: resources, links or assignments.
    H *ArrayOf(const H *owner, Kind kind, size_t count)
    {
        H *array = NewArray(owner->m_doc);
        for (size_t i = 0; i < count; i++)
        {
            AddItem(array, kind, static_cast<int>(i));
        }
        return array;
    }

    // A new handle on a task or resource of a plan, or 0, with the error noted, where there is none.
    H *ElementOf(void *plan, Kind kind, int id, const char *what)
    {
        H *h = As(plan, K_PLAN);
        if (!h)
        {
            return nullptr;
        }
        size_t count = (kind == K_TASK) ? h->m_doc->m_tasks.size() : h->m_doc->m_resources.size();
        if (id < 0 || id >= static_cast<int>(count))
        {
            h->m_error = std::string("No ") + what + " with ID " + std::to_string(id);
            return nullptr;
        }
        return NewHandle(kind, h->m_doc, id);
    }

    // The file format: one record a line, fields separated by tabs, text fields escaped.
    std::string Escape(const std::string &text)
    {
        std::string result;
        for (char c : text)
        {
            switch (c)
            {
                case '\\': result += "\\\\"; break;
                case '\t': result += "\\t"; break;
                case '\n': result += "\\n"; break;
                case '\r': result += "\\r"; break;
                default: result += c; break;
            }
        }
        return result;
    }

    std::string Unescape(const std::string &text)
    {
        std::string result;
        for (size_t i = 0; i < text.size(); i++)
        {
            if (text[i] == '\\' && i + 1 < text.size())
            {
                char c = text[++i];
                result += (c == 't') ? '\t' : (c == 'n') ? '\n' : (c == 'r') ? '\r' : c;
            }
            else
            {
                result += text[i];
            }
        }
        return result;
    }

    std::vector<std::string> Split(const std::string &line)
    {
        std::vector<std::string> fields;
        std::string field;
        std::istringstream stream(line);
        while (std::getline(stream, field, '\t'))
        {
            fields.push_back(field);
        }
        if (!line.empty() && line.back() == '\t')
        {
            fields.push_back("");
        }
        return fields;
    }

    double ToDouble(const std::string &text)
    {
        std::istringstream stream(text);
        stream.imbue(std::locale::classic());
        double value = 0.0;
        stream >> value;
        if (stream.fail())
        {
            throw std::runtime_error("bad number");
        }
        return value;
    }

    long long ToLong(const std::string &text)
    {
        size_t used = 0;
        long long value = std::stoll(text, &used);
        if (used != text.size())
        {
            throw std::runtime_error("bad integer");
        }
        return value;
    }

    void WriteCal(std::ostream &out, const Cal &cal, int owner)
    {
        for (const std::pair<const long long, int> &day : cal.m_days)
        {
            out << "D\t" << owner << '\t' << day.first << '\t' << day.second << '\n';
        }
    }

    bool Save(const Doc &doc, const std::string &path)
    {
        std::ofstream out(path.c_str(), std::ios::binary);
        if (!out)
        {
            return false;
        }
        out.imbue(std::locale::classic());
        out.precision(17);
        out << FILE_HEADER << '\n';
        for (const Section &section : doc.m_base.m_sections)
        {
            out << "S\t" << section.first << '\t' << section.second << '\n';
        }
        WriteCal(out, doc.m_base, -1);
        for (size_t i = 0; i < doc.m_resources.size(); i++)
        {
            const ResData &r = doc.m_resources[i];
            out << "R\t" << i << '\t' << r.m_cost << '\t' << r.m_overtimeCost << '\t' << r.m_costPerUse << '\t'
                << r.m_hasCalendar << '\t' << Escape(r.m_name) << '\t' << Escape(r.m_note) << '\n';
            WriteCal(out, r.m_calendar, static_cast<int>(i));
        }
        for (size_t i = 0; i < doc.m_tasks.size(); i++)
        {
            const TaskData &t = doc.m_tasks[i];
            out << "T\t" << i << '\t' << t.m_parent << '\t' << t.m_priority << '\t' << t.m_milestone << '\t'
                << t.m_percent << '\t' << t.m_start << '\t' << t.m_finish << '\t' << Escape(t.m_name) << '\t'
                << Escape(t.m_note) << '\n';
        }
        for (const Link &link : doc.m_links)
        {
            out << "L\t" << link.m_pred << '\t' << link.m_succ << '\t' << link.m_type << '\t' << link.m_lag << '\n';
        }
        for (const Assignment &a : doc.m_assignments)
        {
            out << "A\t" << a.m_task << '\t' << a.m_res << '\t' << a.m_units << '\n';
        }
        out.flush();
        return static_cast<bool>(out);
    }

    // Reads a document saved by Save; throws on anything that is not in that form.
    void Load(Doc &doc, const std::string &path)
    {
        std::ifstream in(path.c_str(), std::ios::binary);
        std::string line;
        if (!in || !std::getline(in, line) || line != FILE_HEADER)
        {
            throw std::runtime_error("not a document");
        }
        doc.m_tasks.clear();
        while (std::getline(in, line))
        {
            if (line.empty())
            {
                continue;
            }
            std::vector<std::string> f = Split(line);
            const std::string &kind = f[0];
            if (kind == "S" && f.size() == 3)
            {
                doc.m_base.m_sections.push_back(Section(ToLong(f[1]), ToLong(f[2])));
            }
            else if (kind == "D" && f.size() == 4)
            {
                long long owner = ToLong(f[1]);
                if (owner >= static_cast<long long>(doc.m_resources.size()))
                {
                    throw std::runtime_error("unknown resource");
                }
                Cal &cal = (owner < 0) ? doc.m_base : doc.m_resources[owner].m_calendar;
                cal.m_days[ToLong(f[2])] = static_cast<int>(ToLong(f[3]));
            }
            else if (kind == "R" && f.size() == 8 && ToLong(f[1]) == static_cast<long long>(doc.m_resources.size()))
            {
                ResData r;
                r.m_cost = ToDouble(f[2]);
                r.m_overtimeCost = ToDouble(f[3]);
                r.m_costPerUse = ToDouble(f[4]);
                r.m_hasCalendar = static_cast<int>(ToLong(f[5]));
                r.m_name = Unescape(f[6]);
                r.m_note = Unescape(f[7]);
                doc.m_resources.push_back(r);
            }
            else if (kind == "T" && f.size() == 10 && ToLong(f[1]) == static_cast<long long>(doc.m_tasks.size()))
            {
                TaskData t;
                t.m_parent = static_cast<int>(ToLong(f[2]));
                t.m_priority = static_cast<int>(ToLong(f[3]));
                t.m_milestone = static_cast<int>(ToLong(f[4]));
                t.m_percent = ToDouble(f[5]);
                t.m_start = ToLong(f[6]);
                t.m_finish = ToLong(f[7]);
                t.m_name = Unescape(f[8]);
                t.m_note = Unescape(f[9]);
                int id = static_cast<int>(doc.m_tasks.size());
                if ((id == 0) != (t.m_parent < 0) || t.m_parent >= id)
                {
                    throw std::runtime_error("bad task tree");
                }
                if (id > 0)
                {
                    doc.m_tasks[t.m_parent].m_children.push_back(id);
                }
                doc.m_tasks.push_back(t);
            }
            else if (kind == "L" && f.size() == 5)
            {
                Link link = { static_cast<int>(ToLong(f[1])), static_cast<int>(ToLong(f[2])),
                              static_cast<int>(ToLong(f[3])), static_cast<int>(ToLong(f[4])) };
                doc.m_links.push_back(link);
            }
            else if (kind == "A" && f.size() == 4)
            {
                Assignment a = { static_cast<int>(ToLong(f[1])), static_cast<int>(ToLong(f[2])), ToDouble(f[3]) };
                doc.m_assignments.push_back(a);
            }
            else
            {
                throw std::runtime_error("bad record");
            }
        }
        long long tasks = static_cast<long long>(doc.m_tasks.size());
        long long resources = static_cast<long long>(doc.m_resources.size());
        if (tasks == 0)
        {
            throw std::runtime_error("no root task");
        }
        for (const Link &link : doc.m_links)
        {
            if (link.m_pred < 0 || link.m_pred >= tasks || link.m_succ < 0 || link.m_succ >= tasks)
            {
                throw std::runtime_error("bad link");
            }
        }
        for (const Assignment &a : doc.m_assignments)
        {
            if (a.m_task < 0 || a.m_task >= tasks || a.m_res < 0 || a.m_res >= resources)
            {
                throw std::runtime_error("bad assignment");
            }
        }
    }

    void TakeApart(double date, int &year, int &month, int &day, long long &timeOfDay)
    {
        long long seconds = SecondsFromOle(date);
        long long days = DayOf(seconds);
        timeOfDay = seconds - days * SECONDS_PER_DAY;
        CivilFromDays(days - OLE_EPOCH_OFFSET, year, month, day);
    }

    std::shared_ptr<Doc> NewDoc()
    {
        std::shared_ptr<Doc> doc = std::make_shared<Doc>();
        doc->m_tasks.push_back(TaskData());
        doc->m_base.m_sections.push_back(Section(8 * 3600, 12 * 3600));
        doc->m_base.m_sections.push_back(Section(13 * 3600, 17 * 3600));
        return doc;
    }
}

extern "C"
{
    // ---- Documents -----------------------------------------------------------------------------

    void *AFileNewTorbeVexFile()
    {
        return NewHandle(K_DOC, NewDoc(), -1);
    }

    void *AFileOpenTorbeVexFile(const char *path)
    {
        std::shared_ptr<Doc> doc = std::make_shared<Doc>();
        try
        {
            Load(*doc, Text(path));
        }
        catch (const std::exception &)
        {
            return nullptr;
        }
        return NewHandle(K_DOC, doc, -1);
    }

    int AFileSaveTorbeVexFile(void *file, const char *path)
    {
        H *h = As(file, K_DOC);
        return (h && Save(*h->m_doc, Text(path))) ? 1 : 0;
    }

    int AFileCloseTorbeVexFile(void *file)
    {
        H *h = As(file, K_DOC);
        delete h;
        return h ? 1 : 0;
    }

    void *AFileGetCurrentPlan(void *file)
    {
        H *h = As(file, K_DOC);
        return h ? NewHandle(K_PLAN, h->m_doc, -1) : nullptr;
    }

    // ---- Handles and collections ---------------------------------------------------------------

    int ReleaseStdItemHandle(void *handle)
    {
        delete static_cast<H *>(handle);
        return handle ? 1 : 0;
    }

    int ReleaseStdArrayHandle(void *handle)
    {
        return ReleaseStdItemHandle(handle);
    }

    int CshiReleaseItemHandle(void *handle)
    {
        return ReleaseStdItemHandle(handle);
    }

    int ArrGetStdArrayItemCount(void *handle)
    {
        H *h = As(handle, K_ARRAY);
        return h ? static_cast<int>(h->m_items.size()) : 0;
    }

    void *ArrGetStdArrayItem(void *handle, int index)
    {
        H *h = As(handle, K_ARRAY);
        if (!h || index < 0 || index >= static_cast<int>(h->m_items.size()))
        {
            return nullptr;
        }
        return new H(h->m_items[index]);
    }

    const char *EeGetErrorContext(void *handle)
    {
        H *h = static_cast<H *>(handle);
        return Copy(h ? h->m_error : std::string());
    }

    // ---- Plan ----------------------------------------------------------------------------------

    void *BlAddResource(void *plan)
    {
        H *h = As(plan, K_PLAN);
        if (!h)
        {
            return nullptr;
        }
        h->m_doc->m_resources.push_back(ResData());
        return NewHandle(K_RES, h->m_doc, static_cast<int>(h->m_doc->m_resources.size()) - 1);
    }

    void *BlGetResource(void *plan, int id)
    {
        return ElementOf(plan, K_RES, id, "resource");
    }

    void *BlGetResources(void *plan)
    {
        H *h = As(plan, K_PLAN);
        return h ? ArrayOf(h, K_RES, h->m_doc->m_resources.size()) : nullptr;
    }

    void *BlGetRootTask(void *plan)
    {
        H *h = As(plan, K_PLAN);
        return h ? NewHandle(K_TASK, h->m_doc, 0) : nullptr;
    }

    void *BlAddTask(void *plan, int parentID)
    {
        H *h = As(plan, K_PLAN);
        if (!h)
        {
            return nullptr;
        }
        std::vector<TaskData> &tasks = h->m_doc->m_tasks;
        if (parentID < 0 || parentID >= static_cast<int>(tasks.size()))
        {
            h->m_error = "No parent task with ID " + std::to_string(parentID);
            return nullptr;
        }
        int id = static_cast<int>(tasks.size());
        TaskData task;
        task.m_parent = parentID;
        tasks.push_back(task);
        tasks[parentID].m_children.push_back(id);
        return NewHandle(K_TASK, h->m_doc, id);
    }

    void *BlGetTask(void *plan, int id)
    {
        return ElementOf(plan, K_TASK, id, "task");
    }

    void *BlGetBaseCalendar(void *plan)
    {
        H *h = As(plan, K_PLAN);
        return h ? NewHandle(K_CAL, h->m_doc, -1) : nullptr;
    }

    void *BlLinkTask(void *plan, int predecessorID, int successorID, int type, int lagSeconds)
    {
        H *h = As(plan, K_PLAN);
        if (!h)
        {
            return nullptr;
        }
        int count = static_cast<int>(h->m_doc->m_tasks.size());
        if (predecessorID < 0 || predecessorID >= count || successorID < 0 || successorID >= count
            || predecessorID == successorID)
        {
            h->m_error = "Cannot link task " + std::to_string(predecessorID) + " to task " + std::to_string(successorID);
            return nullptr;
        }
        std::vector<Link> &links = h->m_doc->m_links;
        size_t index = 0;
        while (index < links.size() && !(links[index].m_pred == predecessorID && links[index].m_succ == successorID))
        {
            index++;
        }
        if (index == links.size())
        {
            links.push_back(Link());
        }
        Link link = { predecessorID, successorID, type, lagSeconds };
        links[index] = link;
        return NewHandle(K_LINK, h->m_doc, static_cast<int>(index));
    }

    void *BlGetAllTaskRelationship(void *plan)
    {
        H *h = As(plan, K_PLAN);
        return h ? ArrayOf(h, K_LINK, h->m_doc->m_links.size()) : nullptr;
    }

    int BlQuickAllocateResource(void *plan, int taskID, int resourceID, double units)
    {
        H *h = As(plan, K_PLAN);
        if (!h)
        {
            return 0;
        }
        if (taskID < 0 || taskID >= static_cast<int>(h->m_doc->m_tasks.size())
            || resourceID < 0 || resourceID >= static_cast<int>(h->m_doc->m_resources.size()))
        {
            h->m_error = "Cannot assign resource " + std::to_string(resourceID) + " to task " + std::to_string(taskID);
            return 0;
        }
        for (Assignment &a : h->m_doc->m_assignments)
        {
            if (a.m_task == taskID && a.m_res == resourceID)
            {
                a.m_units = units;
                return 1;
            }
        }
        Assignment a = { taskID, resourceID, units };
        h->m_doc->m_assignments.push_back(a);
        return 1;
    }

    void *BlGetAllResourceAssignments(void *plan)
    {
        H *h = As(plan, K_PLAN);
        return h ? ArrayOf(h, K_ASS, h->m_doc->m_assignments.size()) : nullptr;
    }

    // ---- Tasks ---------------------------------------------------------------------------------

    const char *TaGetName(void *task) { TaskData *t = TaskOf(task); return Copy(t ? t->m_name : std::string()); }
    void TaSetName(void *task, const char *value) { TaskData *t = TaskOf(task); if (t) t->m_name = Text(value); }
    const char *TaGetNote(void *task) { TaskData *t = TaskOf(task); return Copy(t ? t->m_note : std::string()); }
    void TaSetNote(void *task, const char *value) { TaskData *t = TaskOf(task); if (t) t->m_note = Text(value); }
    double TaGetPercentComplete(void *task) { TaskData *t = TaskOf(task); return t ? t->m_percent : 0.0; }
    void TaSetPercentComplete(void *task, double value) { TaskData *t = TaskOf(task); if (t) t->m_percent = value; }
    int TaGetPriorityNumber(void *task) { TaskData *t = TaskOf(task); return t ? t->m_priority : 0; }
    void TaSetPriorityNumber(void *task, int value) { TaskData *t = TaskOf(task); if (t) t->m_priority = value; }
    double TaGetStartDate(void *task) { TaskData *t = TaskOf(task); return t ? OleFromSeconds(t->m_start) : 0.0; }
    int TaIsMilestone(void *task) { TaskData *t = TaskOf(task); return (t && t->m_milestone) ? 1 : 0; }

    int TaSetStartDate(void *task, double date)
    {
        TaskData *t = TaskOf(task);
        if (t)
        {
            t->m_start = SecondsFromOle(date);
        }
        return t ? 1 : 0;
    }

    double TaGetFinishDate(void *task)
    {
        TaskData *t = TaskOf(task);
        if (!t)
        {
            return 0.0;
        }
        return OleFromSeconds(t->m_milestone ? t->m_start : t->m_finish);
    }

    int TaSetFinishDate(void *task, double date)
    {
        TaskData *t = TaskOf(task);
        if (t)
        {
            t->m_finish = SecondsFromOle(date);
        }
        return t ? 1 : 0;
    }

    int TaSetMilestone(void *task, int isMilestone)
    {
        TaskData *t = TaskOf(task);
        if (t)
        {
            t->m_milestone = isMilestone ? 1 : 0;
        }
        return t ? 1 : 0;
    }

    int TaGetID(void *task)
    {
        H *h = As(task, K_TASK);
        return h ? h->m_id : -1;
    }

    void *TaGetSubTask(void *task)
    {
        H *h = As(task, K_TASK);
        if (!h)
        {
            return nullptr;
        }
        H *array = NewArray(h->m_doc);
        for (int child : h->m_doc->m_tasks[h->m_id].m_children)
        {
            AddItem(array, K_TASK, child);
        }
        return array;
    }

    int64_t TaGetDuration(void *task)
    {
        H *h = As(task, K_TASK);
        return h ? WorkSeconds(*h->m_doc, h->m_doc->m_tasks[h->m_id]) : -1;
    }

    // ---- Resources -----------------------------------------------------------------------------

    const char *ResoGetName(void *res) { ResData *r = ResOf(res); return Copy(r ? r->m_name : std::string()); }
    void ResoSetName(void *res, const char *value) { ResData *r = ResOf(res); if (r) r->m_name = Text(value); }
    void ResoSetNote(void *res, const char *value) { ResData *r = ResOf(res); if (r) r->m_note = Text(value); }
    double ResoGetCost(void *res) { ResData *r = ResOf(res); return r ? r->m_cost : 0.0; }
    void ResoSetCost(void *res, double value) { ResData *r = ResOf(res); if (r) r->m_cost = value; }
    double ResoGetOvertimeCost(void *res) { ResData *r = ResOf(res); return r ? r->m_overtimeCost : 0.0; }
    void ResoSetOvertimeCost(void *res, double value) { ResData *r = ResOf(res); if (r) r->m_overtimeCost = value; }
    double ResoGetCostPerUse(void *res) { ResData *r = ResOf(res); return r ? r->m_costPerUse : 0.0; }
    void ResoSetCostPerUse(void *res, double value) { ResData *r = ResOf(res); if (r) r->m_costPerUse = value; }

    int ResoGetID(void *res)
    {
        H *h = As(res, K_RES);
        return h ? h->m_id : -1;
    }

    void *ResoInstanceWorktimeSettings(void *res)
    {
        H *h = As(res, K_RES);
        if (!h)
        {
            return nullptr;
        }
        h->m_doc->m_resources[h->m_id].m_hasCalendar = 1;
        return NewHandle(K_CAL, h->m_doc, h->m_id);
    }

    // ---- Calendars -----------------------------------------------------------------------------

    int CaldSISpecifyDay(void *cal, double date, int isWorkDay)
    {
        H *h = As(cal, K_CAL);
        if (!h)
        {
            return 0;
        }
        CalOf(h)->m_days[DayOf(SecondsFromOle(date))] = isWorkDay ? 1 : 0;
        return 1;
    }

    void *CaldGetSpecifiedDays(void *cal)
    {
        H *h = As(cal, K_CAL);
        if (!h)
        {
            return nullptr;
        }
        H *array = NewArray(h->m_doc);
        for (const std::pair<const long long, int> &day : CalOf(h)->m_days)
        {
            AddItem(array, K_SPDAY, -1);
            array->m_items.back().m_day = day.first;
            array->m_items.back().m_working = day.second;
        }
        return array;
    }

    double CsdGetSpecifiedDate(void *day)
    {
        H *h = As(day, K_SPDAY);
        return h ? OleFromSeconds(h->m_day * SECONDS_PER_DAY) : 0.0;
    }

    int CsdGetIsSpecifiedWorkDay(void *day)
    {
        H *h = As(day, K_SPDAY);
        return h ? h->m_working : 0;
    }

    // Work sections belong to the base calendar; a resource calendar works on them.
    void CaldSIRemoveAllWorkSection(void *cal)
    {
        H *h = As(cal, K_CAL);
        if (h && h->m_id < 0)
        {
            h->m_doc->m_base.m_sections.clear();
        }
    }

    int CaldSIAddWorkSection(void *cal, double from, double to)
    {
        H *h = As(cal, K_CAL);
        if (!h || h->m_id >= 0)
        {
            return 0;
        }
        long long fromSeconds = SecondsFromOle(from);
        long long toSeconds = SecondsFromOle(to);
        long long start = fromSeconds - DayOf(fromSeconds) * SECONDS_PER_DAY;
        long long end = toSeconds - DayOf(toSeconds) * SECONDS_PER_DAY;
        // A section that ends at midnight of a later day ends at the end of the day.
        if (end == 0 && DayOf(toSeconds) > DayOf(fromSeconds))
        {
            end = SECONDS_PER_DAY;
        }
        if (end <= start)
        {
            h->m_error = "A work section must end after it starts";
            return 0;
        }
        std::vector<Section> &sections = h->m_doc->m_base.m_sections;
        std::vector<Section>::iterator at = sections.begin();
        while (at != sections.end() && at->first <= start)
        {
            ++at;
        }
        sections.insert(at, Section(start, end));
        return 1;
    }

    void *CaldGetWorkSections(void *cal)
    {
        H *h = As(cal, K_CAL);
        if (!h)
        {
            return nullptr;
        }
        H *shifts = NewHandle(K_SHIFTS, h->m_doc, -1);
        shifts->m_shifts = h->m_doc->m_base.m_sections;
        return shifts;
    }

    int CshiGetCount(void *shifts)
    {
        H *h = As(shifts, K_SHIFTS);
        return h ? static_cast<int>(h->m_shifts.size()) : 0;
    }

    double CshiGetItemStart(void *shifts, int index)
    {
        H *h = As(shifts, K_SHIFTS);
        return (h && index >= 0 && index < static_cast<int>(h->m_shifts.size())) ? OleFromSeconds(h->m_shifts[index].first) : 0.0;
    }

    double CshiGetItemEnd(void *shifts, int index)
    {
        H *h = As(shifts, K_SHIFTS);
        return (h && index >= 0 && index < static_cast<int>(h->m_shifts.size())) ? OleFromSeconds(h->m_shifts[index].second) : 0.0;
    }

    int CaldGetWorkSecondsOfStandardWorkDay(void *cal)
    {
        H *h = As(cal, K_CAL);
        if (!h)
        {
            return -1;
        }
        long long total = 0;
        for (const Section &section : h->m_doc->m_base.m_sections)
        {
            total += section.second - section.first;
        }
        return static_cast<int>(total);
    }

    // ---- Links and assignments -----------------------------------------------------------------

    int LkGetPredecessorTaskID(void *link) { H *h = As(link, K_LINK); return h ? h->m_doc->m_links[h->m_id].m_pred : -1; }
    int LkGetSuccessorTaskID(void *link) { H *h = As(link, K_LINK); return h ? h->m_doc->m_links[h->m_id].m_succ : -1; }
    int LkGetType(void *link) { H *h = As(link, K_LINK); return h ? h->m_doc->m_links[h->m_id].m_type : -1; }
    int LkGetLagSeconds(void *link) { H *h = As(link, K_LINK); return h ? h->m_doc->m_links[h->m_id].m_lag : 0; }

    int AssGetTaskID(void *ass) { H *h = As(ass, K_ASS); return h ? h->m_doc->m_assignments[h->m_id].m_task : -1; }
    int AssGetResourceID(void *ass) { H *h = As(ass, K_ASS); return h ? h->m_doc->m_assignments[h->m_id].m_res : -1; }
    double AssGetUnits(void *ass) { H *h = As(ass, K_ASS); return h ? h->m_doc->m_assignments[h->m_id].m_units : 0.0; }

    // ---- Dates ---------------------------------------------------------------------------------

    double BcvDtSetDateTime(int year, int month, int day, int hour, int minute, int second)
    {
        long long days = DaysFromCivil(year, month, day) + OLE_EPOCH_OFFSET;
        return OleFromSeconds(days * SECONDS_PER_DAY + hour * 3600LL + minute * 60LL + second);
    }

    int BcvDtGetYear(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return y; }
    int BcvDtGetMonth(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return m; }
    int BcvDtGetDay(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return d; }
    int BcvDtGetHour(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return static_cast<int>(t / 3600); }
    int BcvDtGetMinute(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return static_cast<int>(t % 3600 / 60); }
    int BcvDtGetSecond(double date) { int y, m, d; long long t; TakeApart(date, y, m, d, t); return static_cast<int>(t % 60); }
}
