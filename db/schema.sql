-- evberex schema and starter rows. Load into an empty database named evberex.

CREATE TABLE user_master (
    user_id varchar(50) NOT NULL,
    password varchar(100) NOT NULL,
    name varchar(200) NOT NULL,
    role varchar(50) NOT NULL,
    PRIMARY KEY (user_id)
);

CREATE TABLE users_info (
    user_id varchar(50) NOT NULL,
    disp_name varchar(200),
    password varchar(100),
    email_id varchar(200),
    PRIMARY KEY (user_id)
);

CREATE TABLE ulb_master (
    ulb_code int NOT NULL,
    ulb_name varchar(200) NOT NULL,
    district varchar(100) NOT NULL,
    PRIMARY KEY (ulb_code)
);

CREATE TABLE annexure_master (
    slno int NOT NULL,
    ulb_name varchar(200) NOT NULL,
    fy varchar(20) NOT NULL,
    annexured_id varchar(50) NOT NULL,
    PRIMARY KEY (slno)
);

CREATE TABLE release_details (
    slno varchar(10) NOT NULL,
    district varchar(100),
    ulb_code int,
    ulb_name varchar(200),
    component_nm varchar(50),
    fy varchar(20),
    slno_anexmaster varchar(10),
    annexured_id varchar(50),
    go_type varchar(100),
    go_no varchar(100),
    go_date date,
    go_amt decimal(18,2),
    ins_dt datetime,
    go_uploadedfile_nm varchar(300),
    PRIMARY KEY (slno)
);

CREATE TABLE receipt_details LIKE release_details;

-- Passwords are kept as PBKDF2 hashes (see Account/Login.aspx.cs); the README lists them.
INSERT INTO user_master (user_id, password, name, role) VALUES
    ('admin', 'PBKDF2$TPLNZc+PCUbl0+dSiu/zVQ==$sjHNUTFmkwBvOQ/W5wp47ujtPc+RdkV4SYOwXJpzRxQ=', 'Administrator', 'Administrator'),
    ('rampur', 'PBKDF2$G+mrEVbmf8vCCYTPEgqMwA==$BBpvLwmjF8TKqnDsfTWmhhA25CWpsAsXS0r2DHmG3k0=', 'Rampur Municipality', 'ULB'),
    ('sitapur', 'PBKDF2$G1jRms61cdz9rMofUGY0Dg==$CwFh+vqTNXCZOv5S8VbSZZdOCIvP9vv6GeAhSQkyWlk=', 'Sitapur Municipality', 'ULB'),
    ('sonpur', 'PBKDF2$ryg76dxDLvzE/oq4oX93XA==$BUbhc6ezOQh/reD/1ziuTo4VHVtvFtU1+jbUvY0qguo=', 'Sonpur NAC', 'ULB');

INSERT INTO users_info (user_id, disp_name, password, email_id) VALUES
    ('admin', 'Administrator', NULL, 'admin@evberex.example'),
    ('sonpur', 'Sonpur NAC', NULL, 'sonpur@evberex.example');

INSERT INTO ulb_master (ulb_code, ulb_name, district) VALUES
    (101, 'Rampur Municipality', 'Rampur'),
    (102, 'Sonpur NAC', 'Rampur'),
    (103, 'Tanda NAC', 'Rampur'),
    (201, 'Sitapur Municipality', 'Sitapur');

INSERT INTO annexure_master (slno, ulb_name, fy, annexured_id) VALUES
    (1, 'Rampur Municipality', '2023-2024', 'ANX-RM-01'),
    (2, 'Rampur Municipality', '2024-2025', 'ANX-RM-02'),
    (3, 'Sonpur NAC', '2024-2025', 'ANX-SN-01'),
    (4, 'Sitapur Municipality', '2024-2025', 'ANX-SM-01');
