// 替身：清标插件 QB.dll 的 QB.QDQB 与 QB.BDQB（外部插件，无法获得）：
// 先做投标清单自身的检查，再把各投标清单与招标清单逐项比较，结果写进清标结果库。工作交给 Stubs 的 QDPlugins（QBCheck）。
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using QDPlugins;

namespace QB
{
    /// <summary>
    /// 清标进度(步骤名称、单位名称、单位工程名称、进度)
    /// </summary>
    public delegate void StepHandler(string stepName, string dwName, string dwgcName, int process);

    /// <summary>
    /// 清标日志
    /// </summary>
    public delegate void BDQBLogHandler(string log);

    public class QDQB
    {
        public event StepHandler OnStep;

        /// <summary>
        /// 重建结果表，检查每份投标清单自身(单项指标)
        /// </summary>
        public void StartQingBiao(string table, Database db, DbConnection conn, string dqInfo, string xmType)
        {
            QBCheck.CreateTables(conn);
            foreach (var bidder in QDStore.Bidders(conn, table))
            {
                Step("单项指标", bidder.Value, 50);
                QBResult result = new QBResult();
                QBCheck.SingleRate(QDStore.Load(conn, table, bidder.Key), result);
                QBCheck.Write(conn, result);
            }
        }

        /// <summary>
        /// 投标清单与招标清单逐项比较
        /// </summary>
        public void StartQingBiaoGuanLian(string table, string index, string name, Database db, DbConnection conn, string dqInfo, string xmType)
        {
            Step("清单比较", name, 0);
            QBResult result = new QBResult();
            QBCheck.Compare(QDStore.Load(conn, table, QDStore.ZBIndex), QDStore.Load(conn, table, index), result);
            QBCheck.Write(conn, result);
            Step("清单比较", name, 100);
        }

        private void Step(string stepName, string dwName, int process)
        {
            if (OnStep != null)
            {
                OnStep(stepName, dwName, "", process);
            }
        }
    }

    public class BDQB
    {
        public event BDQBLogHandler OnBDQBLog;

        public void CallQDCheckWeb(string writerPath, Database db, DbConnection conn, string dqInfo, string xmType)
        {
            new QDQB().StartQingBiao(QDStore.FileInfoTable, db, conn, dqInfo, xmType);
            Log("招标清单检查完成");
        }

        public void CallQDCheckWeb(string writerPath, string index, string name, Database db, DbConnection conn, string dqInfo, string xmType)
        {
            new QDQB().StartQingBiaoGuanLian(QDStore.FileInfoTable, index, name, db, conn, dqInfo, xmType);
            Log("投标清单 " + name + " 清标完成");
        }

        private void Log(string log)
        {
            if (OnBDQBLog != null)
            {
                OnBDQBLog(log);
            }
        }
    }
}
