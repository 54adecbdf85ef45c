-- The data the screen needs: the grid's query QID02003B for the signed-in user, the captions,
-- the data dictionary of ZUSQLDTM, and the status options.
INSERT INTO ZUSQLDTM (USQL_CODE, DTL_NDX, LOGON_ID, TABLE_NAME, COLUMN_NAME, LABEL_ID, ACTIVE_BIT) VALUES
  ('QID02003B', 1, 'ADMIN', 'ZUSQLDTM', 'USQL_CODE', 'lbl_USQL_CODE', 1),
  ('QID02003B', 2, 'ADMIN', 'ZUSQLDTM', 'DTL_NDX', 'lbl_DTL_NDX', 1),
  ('QID02003B', 3, 'ADMIN', 'ZUSQLDTM', 'LOGON_ID', 'lbl_LOGON_ID', 1),
  ('QID02003B', 4, 'ADMIN', 'ZUSQLDTM', 'TABLE_NAME', 'lbl_TABLE_NAME', 1),
  ('QID02003B', 5, 'ADMIN', 'ZUSQLDTM', 'COLUMN_NAME', 'lbl_COLUMN_NAME', 1),
  ('QID02003B', 6, 'ADMIN', 'ZUSQLDTM', 'ALIAS_NAME', 'lbl_ALIAS_NAME', 1),
  ('QID02003B', 7, 'ADMIN', 'ZUSQLDTM', 'LABEL_ID', 'lbl_LABEL_ID', 1),
  ('QID02003B', 8, 'ADMIN', 'ZUSQLDTM', 'STATUS_CODE', 'lbl_STATUS_CODE', 1);
INSERT INTO ZULABELM (LABEL_ID, LANG_NAME) VALUES
  ('lbl_USQL_CODE', 'Query code'), ('lbl_DTL_NDX', 'Line'), ('lbl_LOGON_ID', 'User'),
  ('lbl_ACTIVE_BIT', 'Active'), ('lbl_TABLE_NAME', 'Table'), ('lbl_TABLE_NAME01', 'Table name'),
  ('lbl_COLUMN_NAME', 'Column'), ('lbl_ALIAS_NAME', 'Alias'), ('lbl_LABEL_ID', 'Label'),
  ('lbl_LANG_NAME', 'Caption'), ('lbl_STATUS_CODE', 'Status'), ('lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
  ('lbl_USECURITY_CODE1', 'Security code 1'), ('lbl_USECURITY_CODE2', 'Security code 2'),
  ('lbl_USECURITY_CODE3', 'Security code 3'), ('lbl_USECURITY_CODE4', 'Security code 4'),
  ('lbl_USECURITY_CODE5', 'Security code 5'), ('lbl_USECURITY_CODE6', 'Security code 6'),
  ('lbl_USECURITY_RIGHT', 'Security right'), ('lbl_USTAGE_CODE', 'Stage'),
  ('lbl_UZADD_DATE', 'Added'), ('lbl_UZADD_USER', 'Added by'), ('lbl_UZCHG_DATE', 'Changed'),
  ('lbl_UZCHG_USER', 'Changed by'), ('lbl_UXDIR_CODE', 'Folder'), ('lbl_XUID_CODE', 'Screen');
INSERT INTO ZUDATCDM (TABLE_NAME, COLUMN_NAME) VALUES
  ('ZUSQLDTM', 'USQL_CODE'), ('ZUSQLDTM', 'DTL_NDX'), ('ZUSQLDTM', 'LOGON_ID'), ('ZUSQLDTM', 'TABLE_NAME'),
  ('ZUSQLDTM', 'COLUMN_NAME'), ('ZUSQLDTM', 'ALIAS_NAME'), ('ZUSQLDTM', 'LABEL_ID'), ('ZUSQLDTM', 'STATUS_CODE'),
  ('ZUSQLDTM', 'ACTIVE_BIT');
INSERT INTO ZZOPTION (OPT_CODE, OPT_VALUE, OPT_NAME, ORDINAL) VALUES
  ('OPT_STATUS_CODE', 'OPEN', 'Open', 1), ('OPT_STATUS_CODE', 'HOLD', 'On hold', 2), ('OPT_STATUS_CODE', 'CLOSE', 'Closed', 3);
