/*
 * Plain data holders for server replies: SignUp carries one sign-in list reply with its SignUpData
 * entries, and Gift describes one reward, with every field kept as a string.
 */
using System.Collections.Generic;

public class SignUp
{
    //返回数据类型：user、coupon
    public string type { get; set; }
    public string code { get; set; }
    public List<SignUpData> dataList { get; set; }
    public string pk_id { get; set; }
}

public class Gift
{
    public string id { get; set; }//主键
    public string name { get; set; }//名称
    public string equipmentId { get; set; }//装备编号
    public string num { get; set; }//数量
    public string gold { get; set; }//金币
    public string masonry { get; set; }//钻石
    public string type { get; set; }//类型：1.装备2.金币3.钻石4.钥匙5.其他
}
