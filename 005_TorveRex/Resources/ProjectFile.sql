-- 项目文件（SQLite）的表结构，新建项目文件时执行。
-- 招标文件的基本信息（PBZB.xml 的 ZBInfo），一行
CREATE TABLE ProjectInfor (XMType TEXT, GCBH TEXT, GCMC TEXT, XiangMuMC TEXT, ZBDL TEXT, JSDW TEXT, UseZBTempName TEXT, UseZBTempCode TEXT, IsZGYS INTEGER);
-- 项目的其他信息（键、值），如投标单位 TBDW、加密锁号 DanWeiGuid
CREATE TABLE ProjectInforEx (KeyName TEXT PRIMARY KEY, KeyValue TEXT);
-- 开标一览表的各项
CREATE TABLE TBYiLanBiao (ID INTEGER PRIMARY KEY, MC TEXT, DW TEXT, Type TEXT, Value TEXT);
-- 文件：FileType 为 0 的是投标文件的节点（项目树），其他的是招标（答疑）文件中的文件（FileType 同 PBZB.xml 的 ZBFile，
-- PBZB 为 PBZB.xml 本身）；ZBDYTimes 是导入的次数（0 为招标文件，1 起为各次答疑文件）
CREATE TABLE TBFiles (ID INTEGER PRIMARY KEY AUTOINCREMENT, FileCatalog TEXT, RealName TEXT, DisplayType TEXT, IsNeedQianZhang TEXT, FileLx TEXT, FileType TEXT, ZBDYTimes INTEGER, BinFile BLOB, PDFFile BLOB);
