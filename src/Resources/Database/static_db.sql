-- static_db.sqlite on a first run: the tables of DataInfo.cs, StCarInfo.cs, DyCarInfo.cs and ComponentInfo.cs and their rows.
CREATE TABLE st_car(id INTEGER PRIMARY KEY, name TEXT, hp INTEGER, mana INTEGER, power REAL, smart REAL, turto REAL, speed REAL, quality TEXT, money INTEGER, soul TEXT, turnspeed REAL, cameradistance REAL, cameraheight REAL, camerafov REAL);
CREATE TABLE dy_car(id INTEGER PRIMARY KEY, st_id INTEGER, hp INTEGER, mana INTEGER, power REAL, smart REAL, turto REAL, speed REAL, star INTEGER, color INTEGER);
CREATE TABLE dy_component(id INTEGER PRIMARY KEY, name TEXT, num INTEGER, type TEXT, car_stid INTEGER);
CREATE TABLE st_map(id INTEGER PRIMARY KEY, st_id INTEGER, st_carid INTEGER, carlevel INTEGER, st_roleid INTEGER, cityname TEXT, cityenname TEXT, title TEXT, type TEXT, pos TEXT, vitnum INTEGER, target TEXT, target1 TEXT, target2 TEXT, target3 TEXT, laps INTEGER, timelimit REAL, rewardexperience INTEGER, rewardmoney INTEGER, rewarddiamond INTEGER, mileage INTEGER, enemy_1 TEXT, enemy_2 TEXT, enemy_3 TEXT, enemy_4 TEXT, enemy_5 TEXT, aihp INTEGER, aipower REAL, aispeed REAL, bosshp INTEGER, bosspower REAL, bossspeed REAL);
CREATE TABLE dy_map(id INTEGER PRIMARY KEY, state INTEGER, btime TEXT, star INTEGER, target0 REAL, target1 REAL, target2 REAL);
CREATE TABLE st_role(id INTEGER PRIMARY KEY, name TEXT, ap INTEGER, at INTEGER, ash INTEGER, tpic INTEGER, pexp INTEGER, color TEXT, lic TEXT, rank TEXT, seed INTEGER, skill1 INTEGER, skill2 INTEGER, skill3 INTEGER, type TEXT, intro TEXT);
CREATE TABLE dy_role(id INTEGER PRIMARY KEY, seed INTEGER, ap INTEGER, at INTEGER, ash INTEGER, gain INTEGER, unlock INTEGER, pic INTEGER, level INTEGER, color TEXT, lic TEXT, mileage INTEGER, rank TEXT, exp INTEGER);
CREATE TABLE playerinfo(id INTEGER PRIMARY KEY, userid TEXT, fightpoint INTEGER, money INTEGER, diamond INTEGER, teamname TEXT, sp INTEGER, roleid INTEGER, carid INTEGER, nos INTEGER, magnet INTEGER, fix INTEGER, sptime TEXT, music REAL, sound REAL, gameguide INTEGER, openningspeedup REAL, rebornspeedup REAL, energybonus REAL, selectroleid INTEGER, isBuyGift1 REAL, isBuyGift2 REAL, isFirstGame REAL, currentDay INTEGER);
CREATE TABLE dy_search(id INTEGER PRIMARY KEY, searchtotal0 INTEGER, searchtotal1 INTEGER, searchtotal2 INTEGER, sccnum0 INTEGER, sccnum1 INTEGER, sccnum2 INTEGER);
CREATE TABLE roleskillinfo(id INTEGER PRIMARY KEY, name TEXT, intro TEXT);
CREATE TABLE st_prop(id INTEGER PRIMARY KEY, name TEXT, money INTEGER, intro TEXT);
CREATE TABLE dy_prop(id INTEGER PRIMARY KEY, st_id INTEGER, num INTEGER, total INTEGER, appear INTEGER);
CREATE TABLE teachstep(id INTEGER PRIMARY KEY, step1 INTEGER, step2 INTEGER, step3 INTEGER, step4 INTEGER, step5 INTEGER);
CREATE TABLE conversation(id INTEGER PRIMARY KEY, map_id INTEGER, isPlayer REAL, roleid INTEGER, content TEXT, state INTEGER, isShown REAL);
CREATE TABLE sys_rendersettings(id INTEGER PRIMARY KEY, fogColor TEXT, fogDensity REAL, ambientLight TEXT, cameraFarClip INTEGER, cameraPos TEXT, cameraRot TEXT);
CREATE TABLE sys_minimapsettings(id INTEGER PRIMARY KEY, position TEXT, rotation TEXT, scale TEXT);
CREATE TABLE sys_carlightsettings(id INTEGER PRIMARY KEY, type TEXT, intensity REAL, range REAL, color TEXT, mask TEXT, position TEXT, rotation TEXT);
CREATE TABLE sys_carhighmodelcolorsettings(id INTEGER PRIMARY KEY, color1 TEXT, btn_color1 TEXT, color2 TEXT, btn_color2 TEXT, color3 TEXT, btn_color3 TEXT, color4 TEXT, btn_color4 TEXT, color5 TEXT, btn_color5 TEXT);
CREATE TABLE sys_carlowmodelcolorsettings(id INTEGER PRIMARY KEY, color1 TEXT, color2 TEXT, color3 TEXT, color4 TEXT, color5 TEXT);
CREATE TABLE achievement(id INTEGER PRIMARY KEY, content TEXT, num INTEGER, totalnum INTEGER, rewardcontent TEXT, rewardtype TEXT, rewardid INTEGER, rewardnum INTEGER, iscomplete REAL, isgain REAL);
CREATE TABLE st_rank_mileage(id INTEGER PRIMARY KEY, name TEXT, mileage INTEGER, rank INTEGER);
CREATE TABLE st_rank_fightpoint(id INTEGER PRIMARY KEY, name TEXT, car TEXT, quality INTEGER, fightpoint INTEGER, rank INTEGER);

INSERT INTO st_car(id, name, hp, mana, speed, quality, money) VALUES
(1,'科迈罗',300,150,245,'C',5000),(2,'疾风',310,160,255,'C',8000),(3,'飞驰',320,170,265,'C',12000),(4,'雷鸣',340,180,275,'C',300),
(5,'野马',380,200,300,'B',18000),(6,'猎豹',400,210,315,'B',25000),(7,'蓝鲨',420,220,330,'B',500),(8,'黑鹰',440,240,345,'B',32000),
(9,'赤焰',480,260,380,'A',40000),(10,'银狐',500,280,395,'A',600),(11,'雷霆',520,300,410,'A',50000),(12,'幻影',540,320,425,'A',800),(13,'天际',560,340,440,'A',60000),
(14,'法拉利enzo',600,380,480,'S',30),(15,'混沌',620,400,500,'S',20),(16,'传奇',640,420,500,'S',20),(17,'布加迪威龙',660,460,540,'S',30),(18,'柯尼赛格Agera',690,500,560,'S',30),
(995,'警车',800,0,220,'C',0),(996,'巡逻车',800,0,230,'C',0),(997,'卡车',2000,0,160,'C',0),(998,'出租车',500,0,200,'C',0),(999,'公交车',1500,0,150,'C',0);
UPDATE st_car SET power = 100 + min(id, 20) * 5, smart = 60 + min(id, 20) * 3, turto = 100 + min(id, 20) * 6, soul = 'car_soul' || id, turnspeed = 1.0, cameradistance = 6.0, cameraheight = 2.2, camerafov = 60;
INSERT INTO dy_car(st_id, hp, mana, power, smart, turto, speed, star, color) SELECT id, hp, mana, power, smart, turto, speed, 0, 0 FROM st_car WHERE id = 1;

INSERT INTO dy_component(id, name, num, type, car_stid) VALUES
(1,'引擎',1,'C',0),(2,'轮胎',0,'C',0),(3,'悬挂',2,'B',0),(4,'引擎',0,'B',0),(5,'轮胎',1,'A',0),(6,'悬挂',0,'S',0),
(101,'魂',0,'C',2),(102,'魂',1,'B',5),(103,'魂',0,'A',9),(104,'魂',0,'S',14),(105,'魂',0,'S',17),(996,'S级徽章',0,'S',-1),(997,'三级徽章',0,'C',-1);

WITH m(id, type, city, en, pos, title) AS (VALUES
(1,'Racing','北京','BEIJING','E116.4_N39.9','新手上路'),(2,'Racing','上海','SHANGHAI','E121.5_N31.2','初出茅庐'),(3,'Chase','广州','GUANGZHOU','E113.3_N23.1','紧追不舍'),
(4,'TimeLimit','东京','TOKYO','E139.7_N35.7','分秒必争'),(5,'KnockOut','首尔','SEOUL','E127.0_N37.6','适者生存'),(6,'Crash','悉尼','SYDNEY','E151.2_S33.9','横冲直撞'),
(7,'Racing','开罗','CAIRO','E31.2_N30.0','沙漠飞驰'),(8,'Chase','莫斯科','MOSCOW','E37.6_N55.8','雪原追击'),(9,'TimeLimit','罗马','ROME','E12.5_N41.9','古城疾行'),
(10,'KnockOut','巴黎','PARIS','E2.4_N48.9','步步惊心'),(11,'Crash','伦敦','LONDON','W0.1_N51.5','雾都碰撞'),(12,'Racing','柏林','BERLIN','E13.4_N52.5','极速狂飙'),
(13,'Chase','纽约','NEW YORK','W74.0_N40.7','都市狂追'),(14,'TimeLimit','迪拜','DUBAI','E55.3_N25.3','与时间赛跑'),(15,'KnockOut','孟买','MUMBAI','E72.9_N19.1','生死淘汰'),
(16,'Crash','里约','RIO','W43.2_S22.9','狂欢冲撞'),(17,'Racing','温哥华','VANCOUVER','W123.1_N49.3','海岸飞驰'),(18,'Chase','墨西哥城','MEXICO CITY','W99.1_N19.4','高原追踪'),
(19,'TimeLimit','开普敦','CAPE TOWN','E18.4_S33.9','好望角冲刺'),(20,'KnockOut','新加坡','SINGAPORE','E103.8_N1.3','狮城决胜'),(21,'Crash','洛杉矶','LOS ANGELES','W118.2_N34.1','天使之城'),
(22,'Racing','香港','HONG KONG','E114.2_N22.3','巅峰对决'))
INSERT INTO st_map SELECT id, id, CASE WHEN id <= 3 THEN 1 WHEN id <= 14 THEN id - 1 ELSE id - 4 END, CASE WHEN id <= 14 THEN 0 ELSE id - 14 END, (id - 1) % 3 + 1,
 city, en, title, type, pos, CASE WHEN id = 1 THEN 0 ELSE 5 END,
 CASE type WHEN 'Racing' THEN '前三名到达终点' WHEN 'Chase' THEN '第一名到达终点' WHEN 'KnockOut' THEN '不被淘汰' WHEN 'Crash' THEN '限时内撞击30个道具' ELSE '限时内到达终点' END,
 CASE WHEN type = 'KnockOut' THEN '完成比赛' WHEN id = 1 THEN '00:00' ELSE '03:00' END, CASE WHEN type = 'KnockOut' THEN '2次第一' WHEN id = 1 THEN '00:00' ELSE '02:30' END,
 CASE WHEN type = 'KnockOut' THEN '3次第一' WHEN id = 1 THEN '00:00' ELSE '02:00' END,
 CASE type WHEN 'Racing' THEN 3 WHEN 'Chase' THEN 2 ELSE 1 END, CASE type WHEN 'Crash' THEN 120 WHEN 'TimeLimit' THEN 150 ELSE 300 END,
 id * 10, 200 + id * 50, 5 + id / 5 * 5, 1000 + id * 100,
 CASE type WHEN 'Chase' THEN 'B-1-' || ((id + 1) % 13 + 1) WHEN 'Racing' THEN 'A-1-' || ((id + 1) % 13 + 1) WHEN 'KnockOut' THEN 'A-1-' || ((id + 1) % 13 + 1) ELSE 'null' END,
 CASE WHEN type IN ('Racing', 'KnockOut') THEN 'A-2-' || ((id + 2) % 13 + 1) ELSE 'null' END,
 CASE WHEN type IN ('Racing', 'KnockOut') THEN 'A-3-' || ((id + 3) % 13 + 1) ELSE 'null' END,
 CASE WHEN type = 'KnockOut' THEN 'A-4-' || ((id + 4) % 13 + 1) ELSE 'null' END,
 CASE WHEN type = 'KnockOut' THEN 'A-5-' || ((id + 5) % 13 + 1) ELSE 'null' END,
 200 + id * 20, 100 + id * 5, 230 + id * 8, 400 + id * 40, 120 + id * 6, 250 + id * 9 FROM m;

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 22)
INSERT INTO dy_map SELECT i, CASE i WHEN 1 THEN 0 WHEN 2 THEN 1 ELSE 2 END, '00:00.000', 0, 0, 0, 0 FROM n;

INSERT INTO st_role VALUES
(1,'兰斯洛德',60,50,40,1,100,'red','A','新人',1,1,995,980,'力量','冲劲十足的赛车手，擅长正面突破。'),
(2,'艾利',45,60,55,2,100,'blue','A','新人',2,3,996,984,'技巧','冷静的车手，擅长控制对手。'),
(3,'卡托伊',50,45,65,3,100,'green','A','新人',3,4,998,988,'稳健','沉稳的老手，善于保护自己。');
INSERT INTO dy_role SELECT id, seed, ap, at, ash, 0, 0, tpic, 0, color, lic, 0, rank, 0 FROM st_role;
INSERT INTO roleskillinfo VALUES (1,'暴走','短时间内撞飞碰到的对手。'),(2,'极速','短时间内大幅提升速度。'),(3,'冰冻','冻住前方的对手。'),(4,'护盾','短时间内免受伤害。'),
(995,'时间掌控','限时赛中多出两成时间。'),(996,'铁甲','受到的伤害减少两成。'),(997,'妙手','修理效果提升两成。'),(998,'财神','获得的金币增加两成。'),(999,'节能','技能消耗的能量减少两成。');

INSERT INTO playerinfo VALUES (1,'',0,2000,20,'',30,-1,1,2,2,2,'',1,1,0,0,0,0,-1,0,0,0,0);
INSERT INTO dy_search VALUES (1,0,0,0,0,0,0);
INSERT INTO teachstep VALUES (1,0,0,0,0,0);
INSERT INTO st_prop VALUES (1,'氮气',5,'短时间大幅加速。'),(2,'磁铁',5,'吸取附近的金币。'),(3,'修理',5,'恢复车辆耐久。');
INSERT INTO dy_prop(st_id, num, total, appear) SELECT id, 0, 10, 1 FROM st_prop;

INSERT INTO conversation VALUES
(1,2,0,16,'欢迎来到赛道！先熟悉一下你的车吧。',0,0),(2,2,1,0,'没问题，看我的！',0,0),(3,2,0,16,'跑进前三名就算过关。',0,0),
(4,3,0,16,'这次的对手可不好追。',0,0),(5,3,1,0,'放马过来！',0,0),(6,2,0,16,'干得漂亮！',1,0),
(992,0,0,16,'别灰心，强化车辆能提升战斗力。',0,0),(993,0,0,16,'比赛中记得使用氮气加速。',0,0),(994,0,0,16,'撞击对手也能拖慢他们。',0,0),
(995,0,0,16,'修理道具能在危急时刻救你一命。',0,0),(996,0,0,16,'磁铁能帮你收集更多金币。',0,0),(997,0,0,16,'不同角色的技能各有妙用。',0,0),
(998,0,0,16,'弯道前提早转向更容易超车。',0,0),(999,0,0,16,'完成成就可以领取奖励。',0,0);

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 22)
INSERT INTO sys_rendersettings SELECT i, CASE i WHEN 8 THEN '230,235,240,255' ELSE '180,200,220,255' END, 0.002, '150,150,150,255', 1500, '0,3,-7', '12,0,0' FROM n;
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 22)
INSERT INTO sys_minimapsettings SELECT i, '0,0,0', '90,0,0', '1,1,1' FROM n;
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 22)
INSERT INTO sys_carlightsettings SELECT i, 'Spot', 1.2, 40, '255,240,210,255', '-1', '0,1.5,2', '15,0,0' FROM n;

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 18),
p(k, rgb) AS (VALUES (0,'200,30,30'),(1,'30,80,200'),(2,'240,190,20'),(3,'235,235,235'),(4,'25,25,25')),
c(k, line, btn) AS (SELECT k, 'cheshen-' || rgb || '-255,255,255' || char(10) || 'boli-40,40,50-120,120,140' || char(10) || 'chedeng-255,245,220-255,255,255', rgb FROM p)
INSERT INTO sys_carhighmodelcolorsettings SELECT i, a.line, a.btn, b.line, b.btn, c.line, c.btn, d.line, d.btn, e.line, e.btn
 FROM n, c a, c b, c c, c d, c e WHERE a.k = i % 5 AND b.k = (i + 1) % 5 AND c.k = (i + 2) % 5 AND d.k = (i + 3) % 5 AND e.k = (i + 4) % 5;
INSERT INTO sys_carlowmodelcolorsettings SELECT id, color1, color2, color3, color4, color5 FROM sys_carhighmodelcolorsettings;

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 21)
INSERT INTO achievement SELECT i, '第' || i || '关获得三星', 0, 3, '钻石', 'diamond', 0, 10, 0, 0 FROM n;
INSERT INTO achievement VALUES
(22,'首次购买车辆',0,1,'钻石','diamond',0,20,0,0),(23,'拥有5辆车',0,5,'钻石','diamond',0,50,0,0),(24,'首次购买礼包',0,1,'体力','sp',0,20,0,0),
(25,'累计里程10000米',0,10000,'体力','sp',0,10,0,0),(26,'累计里程50000米',0,50000,'钻石','diamond',0,30,0,0),(27,'累计里程200000米',0,200000,'赤焰车魂','car',9,1,0,0),
(28,'解锁全部关卡',0,1,'钻石','diamond',0,50,0,0),(29,'累计花费10000金币',0,10000,'体力','sp',0,10,0,0),(30,'累计花费100000金币',0,100000,'钻石','diamond',0,50,0,0),
(31,'累计获得15颗星',0,15,'钻石','diamond',0,20,0,0),(32,'累计获得30颗星',0,30,'钻石','diamond',0,30,0,0),(33,'累计获得45颗星',0,45,'钻石','diamond',0,50,0,0),
(34,'累计获得63颗星',0,63,'法拉利enzo车魂','car',14,1,0,0),(35,'累计充值50元',0,50,'钻石','diamond',0,50,0,0),(36,'累计花费1000钻石',0,1000,'体力','sp',0,30,0,0),
(37,'首次强化车辆',0,1,'钻石','diamond',0,10,0,0),(38,'车辆强化到5星',0,1,'钻石','diamond',0,30,0,0),(39,'车辆强化到9星',0,1,'布加迪威龙车魂','car',17,1,0,0);

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 51)
INSERT INTO st_rank_fightpoint SELECT i, '车队' || i, (SELECT name FROM st_car WHERE id = i % 18 + 1), i % 10, 6600 + (51 - i) * 400, i FROM n;
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 51)
INSERT INTO st_rank_mileage SELECT i, '车手' || i, (52 - i) * 4, i FROM n;
