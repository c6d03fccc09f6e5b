-- The rows a fresh site needs: readers call Read() on them without checking.
INSERT INTO configure VALUES ('示例企业网站', '企业,产品,新闻', '示例企业网站的简介', 'Example Company', 'company,products,news', 'The example company site', 'http://127.0.0.1:8080', 'master@example.com', '版权所有 示例企业', 'Copyright Example Company', '示例企业', 'Example Company', '127.0.0.1', 'master@example.com', '', 'master@example.com');
INSERT INTO templet (name, pic, state, [index], enindex, news, ennews, ncontent, enncontent, product, enproduct, pcontent, enpcontent, down, endown, dcontent, endcontent, job, enjob, jcontent, enjcontent, lylist, enlylist, share, enshare, css, encss)
VALUES ('默认模板', '/templet/default/style.css', '√', '/templet/default/index.html', '/templet/default/enindex.html', '/templet/default/news.html', '/templet/default/ennews.html', '/templet/default/ncontent.html', '/templet/default/enncontent.html', '/templet/default/product.html', '/templet/default/enproduct.html', '/templet/default/pcontent.html', '/templet/default/enpcontent.html', '/templet/default/down.html', '/templet/default/endown.html', '/templet/default/dcontent.html', '/templet/default/endcontent.html', '/templet/default/job.html', '/templet/default/enjob.html', '/templet/default/jcontent.html', '/templet/default/enjcontent.html', '/templet/default/lylist.html', '/templet/default/enlylist.html', '/templet/default/share.html', '/templet/default/enshare.html', '/templet/default/style.css', '/templet/default/enstyle.css');
INSERT INTO data (name, [values]) VALUES ('html', 'no,.html,cn,en,ft');
INSERT INTO data (name, [values]) VALUES ('qq', 'no');
INSERT INTO data (name, [values]) VALUES ('picwater', 'False,120,90,False,True,示例,宋体,12,#FF0000,1,bottomright,10,10,/image/water.gif,bottomright,10,10');
INSERT INTO data (name, [values]) VALUES ('leaveword', 'yes,10,class=''list''');
INSERT INTO data (name, [values]) VALUES ('news', '0,1,120,90,20,4,30,1,True,True,True,1,0,class=''list'',border=''0'',yes,yes');
INSERT INTO data (name, [values]) VALUES ('product', '0,1,120,90,20,4,30,1,True,True,True,1,0,class=''list'',border=''0'',yes,yes');
INSERT INTO data (name, [values]) VALUES ('down', '0,1,120,90,20,4,30,1,True,True,True,1,0,class=''list'',border=''0'',yes,yes');
INSERT INTO data (name, [values]) VALUES ('job', '0,1,120,90,20,4,30,1,True,True,True,1,0,class=''list'',border=''0'',yes,yes');
INSERT INTO survey (id, name, enname, number) VALUES (1, '您从哪里知道本站？', 'How did you find us?', 0);
INSERT INTO survey (id, name, enname, number) VALUES (2, '搜索引擎', 'Search engine', 0);
INSERT INTO survey (id, name, enname, number) VALUES (3, '朋友介绍', 'A friend', 0);
INSERT INTO survey (id, name, enname, number) VALUES (4, '广告', 'Advertising', 0);
INSERT INTO survey (id, name, enname, number) VALUES (5, '', '', 0);
INSERT INTO survey (id, name, enname, number) VALUES (6, '', '', 0);
-- Login admin / admin (password: uppercase MD5 of the lower-cased text).
INSERT INTO admin (name, password, configure, news, product, down, job, buy, leaveword, message, user, admingl, mail, templet, data, flash, tag, sj, admin)
VALUES ('admin', '21232F297A57A5A743894A0E4A801FC3', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', '2026-1-1 0:00:00', 'admin');
