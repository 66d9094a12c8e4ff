#!/usr/bin/env bash
# Builds and starts the page with start.sh, then checks each of its jobs with curl.
cd "$(dirname "$0")/.."
U=http://127.0.0.1:8080/noticedata.aspx
./start.sh > /tmp/noticedata-start.log 2>&1 &
START=$!
trap 'kill $START; wait $START' EXIT
for i in $(seq 180); do curl -sf -m 10 -o /dev/null $U && break; sleep 1; done
export PGPASSWORD=backend
psql -q -h 127.0.0.1 -U backend -d backend -c "TRUNCATE addendum_notice_status, addendum_notice, wabo_session RESTART IDENTITY;
    INSERT INTO wabo_session VALUES ('U1', 'G1', 'K1', 23);
    INSERT INTO addendum_notice (notice_title, notice_text, action_on_reject, logoff_message, show_checkbox, checkbox_label, segment)
    VALUES ('Terms', 'Read the terms', 'LOGOFF', 'Bye', 1, 'I agree', 1), ('Fees', 'New fees', 'NONE', '', 0, '', 2);"
passed=0; failed=0
check() # name, expected, actual
{
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: expected '$2', got '$3'"; fi
}
S="UserID=U1&GroupId=G1&Key=K1&Product=DIET"
get() { curl -s "$U?$1"; }
errors() { grep -c "NoticeData.aspx Page_Load" src/App_Data/Error.log 2>/dev/null; }

LIST='2~Accept|Reject~1|2~Terms|Fees~Read the terms|New fees~LOGOFF|NONE~Bye|~1|0~I agree|'
check "notice list" "$LIST" "$(get "$S&Type=1")"
PARAM=$(printf '%s' "$S&Type=1" | python3 -c 'import base64,sys,zlib; print(base64.b64encode(zlib.compress(sys.stdin.buffer.read())).decode())')
check "packed param" "$LIST" "$(curl -s --data-urlencode "param=$PARAM" $U)"

sed -i 's/POPDISPLAY_FLAG" value="ON"/POPDISPLAY_FLAG" value="OFF"/' src/Web.config
sleep 3
check "flag not ON" "$LIST" "$(get "$S&Type=1")"
sed -i 's/POPDISPLAY_FLAG" value="OFF"/POPDISPLAY_FLAG" value="ON"/' src/Web.config
sleep 3

check "segment mask" "1~Accept|Reject~2~Fees~New fees~NONE~~0~" "$(get "$S&Type=1&SegmentAllowed=2")"
check "segment not a number" "0~Accept|Reject~~~~~~~" "$(get "$S&Type=1&SegmentAllowed=x")"

A="$S&Type=2&CIP=127.0.0.1&CMAC=00-11-22-33-44-55&Prod=NetNet"
check "accept" 1 "$(get "$A&NID=1&Action=1")"
check "reject" 1 "$(get "$A&NID=2&Action=2")"
check "accepted leaves, rejected stays" "1~Accept|Reject~2~Fees~New fees~NONE~~0~" "$(get "$S&Type=1")"
check "unknown notice" 0 "$(get "$A&NID=99&Action=1")"
check "NID -1" INVALID_PARAMETERS "$(get "$A&NID=-1&Action=1")"
BEFORE=$(errors)
check "NID not a number" ERROR_OCCURED "$(get "$A&NID=x&Action=1")"
check "error logged" $((BEFORE + 1)) "$(errors)"

check "no fields" INVALID_PARAMETERS "$(curl -s $U)"
check "no Key" INVALID_PARAMETERS "$(get "UserID=U1&GroupId=G1&Type=1&Product=DIET")"
check "wrong Key" INVALID_SESSION "$(get "UserID=U1&GroupId=G1&Key=K2&Type=1&Product=DIET")"
check "other product" INVALID_SESSION "$(get "UserID=U1&GroupId=G1&Key=K1&Type=1&Product=TWS")"
get "$S&Type=1" > /dev/null
check "no Product after DIET" INVALID_SESSION "$(get "UserID=U1&GroupId=G1&Key=K1&Type=1")"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
