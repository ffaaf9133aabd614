update UT_SysConfig set DataVersion='1.0.0.1001', SysVersion='1.0.0.1001';
