/*
 * Creates the login table in the database file named by the first command-line argument, saves two
 * logins, reads them back and then lists every stored row.
 */
#:project ../src/Solredex.CC.LoginService.csproj
using System;
using Solredex.CC.LoginModel;
using Solredex.CC.LoginService;

// 示例：建表，保存两条登录记录，再读回并列出
LoginRecordDAL dal = new LoginRecordDAL(args[0]);
dal.CreateTable();
int aliceID = dal.Add(new LoginRecord { UserAccount = "alice", PassWord = "a-secret", UserName = "Alice", LoginStatus = 1, Isrp = true });
int bobID = dal.Add(new LoginRecord { UserAccount = "bob", UserName = "Bob", AvatarImageUrl = "avatars/bob.png" });

// One record is fetched by the ID that Add returned and the other by its account, so both GetModel
// overloads are used.
foreach (LoginRecord record in new[] { dal.GetModel(aliceID), dal.GetModel("bob") })
    Console.WriteLine($"read back: {record.ID} {record.UserAccount} {record.UserName} status={record.LoginStatus} remember={record.Isrp} avatar={record.AvatarImageUrl}");
foreach (LoginRecord record in dal.GetListArray(""))
    Console.WriteLine($"listed: {record.ID} {record.UserAccount}");
