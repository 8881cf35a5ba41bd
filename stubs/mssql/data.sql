-- Sample data for the start command: screen 1 of customer 1, on all week (Sunday 0 to Saturday 6).
INSERT INTO CMS_Screens (Id, CustomerID, ScreenName, DefaultDesignID) VALUES (1, 1, 'Lobby', 1);
INSERT INTO CMS_ScreenHardware_Schedule (Id, ScreenID, StartDayCode, EndDayCode, StartupTime, ShutdownTime)
    VALUES (1, 1, 0, 6, '2000-12-31 00:00:00', '2000-12-31 23:59:00');
INSERT INTO CMS_SerialList (SerialNo, CustomerID) VALUES ('SN-0001', 1);
