/*
 * Holds one step for the fast script runner: a numeric script id, the script text and a flag
 * marking the last step. Each value sits behind a plain get/set property that does no checking.
 */
namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    public class JsInfo
    {

        /// <summary>
        /// 某相同操作步骤（按一定方式计算）
        /// </summary>
        private int scriptId;

        /// <summary>
        /// 脚本
        /// </summary>
        private string content;
        
        /// <summary>
        /// Defaults to false until a caller sets it. Nothing here ties it to the id or the content.
        /// </summary>
        private bool isEndStep;


        /// <summary>
        /// 某相同操作步骤（按一定方式计算）
        /// </summary>
        public int ScriptId
        {
            get
            {
                return scriptId;
            }
            set
            {
                scriptId = value;
            }
        }


        /// <summary>
        /// 脚本
        /// </summary>
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        public bool IsEndStep
        {
            get
            {
                return isEndStep;
            }
            set
            {
                isEndStep = value;
            }
        }
    }
}
