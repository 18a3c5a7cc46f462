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

INSERT INTO user_master (user_id, password, name, role) VALUES
    ('admin', 'admin@123', 'Administrator', 'Administrator'),
    ('rampur', 'rampur@123', 'Rampur Municipality', 'ULB');

INSERT INTO users_info (user_id, disp_name, password, email_id) VALUES
    ('admin', 'Administrator', 'admin@123', 'admin@evberex.example');

INSERT INTO ulb_master (ulb_code, ulb_name, district) VALUES
    (101, 'Rampur Municipality', 'Rampur'),
    (102, 'Sonpur NAC', 'Rampur'),
    (201, 'Sitapur Municipality', 'Sitapur');

INSERT INTO annexure_master (slno, ulb_name, fy, annexured_id) VALUES
    (1, 'Rampur Municipality', '2023-2024', 'ANX-RM-01'),
    (2, 'Rampur Municipality', '2024-2025', 'ANX-RM-02'),
    (3, 'Sonpur NAC', '2024-2025', 'ANX-SN-01'),
    (4, 'Sitapur Municipality', '2024-2025', 'ANX-SM-01');
