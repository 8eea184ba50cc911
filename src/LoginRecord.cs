using System;

namespace Solredex.CC.LoginModel
{
    /// <summary>
    /// 登录记录实体类
    /// </summary>
    [Serializable]
    public class LoginRecord
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string UserAccount { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登录状态
        /// </summary>
        public int LoginStatus { get; set; }
        /// <summary>
        /// 头像地址
        /// </summary>
        public string AvatarImageUrl { get; set; }
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool Isrp { get; set; }
    }
}
