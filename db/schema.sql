CREATE TABLE IF NOT EXISTS wabo_session (user_id text, group_id text, session_key text, product_id int);
CREATE TABLE IF NOT EXISTS addendum_notice (notice_id serial PRIMARY KEY, notice_title text NOT NULL DEFAULT '',
    notice_text text NOT NULL DEFAULT '', action_on_reject text NOT NULL DEFAULT '', logoff_message text NOT NULL DEFAULT '',
    show_checkbox int NOT NULL DEFAULT 0, checkbox_label text NOT NULL DEFAULT '', segment int NOT NULL DEFAULT -1);
CREATE TABLE IF NOT EXISTS addendum_notice_status (notice_id int NOT NULL REFERENCES addendum_notice, user_id text, group_id text,
    client_ip text, client_mac text, status smallint, from_product int, status_time timestamp NOT NULL DEFAULT now());
